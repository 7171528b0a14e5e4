namespace Cyotek.Slicr.Ui
{
  /// <summary>
  /// What lies under a point of the segment editor.
  /// </summary>
  public enum SegmentEditorHitTestType
  {
    None,

    Segment,

    Slice,

    DragHandle
  }
}
