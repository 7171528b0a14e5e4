namespace Cyotek.Slicr.Ui
{
  /// <summary>
  /// The tool the segment editor's mouse works with; Draw and Selection are the names the commands and the status bar use.
  /// </summary>
  public enum SegmentEditorTool
  {
    Select,

    DrawSegment,

    DrawRectangle,

    Draw = DrawSegment,

    Selection = DrawRectangle
  }
}
