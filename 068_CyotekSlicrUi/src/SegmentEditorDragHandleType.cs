namespace Cyotek.Slicr.Ui
{
  /// <summary>
  /// The end of a segment a drag handle moves.
  /// </summary>
  public enum SegmentEditorDragHandleType
  {
    Start,

    End
  }
}
