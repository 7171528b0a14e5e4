/*
 * Bundles two points, a type and related objects as plain settable properties; nothing here sets
 * them, so DragHandle stays null until a caller assigns it.
 */
using System.Drawing;

namespace Cyotek.Slicr.Ui
{
  public class SegmentEditorHitTestInfo
  {
    #region  Properties
    public SegmentEditorDragHandle DragHandle { get; set; }

    public Point ImageLocation { get; set; }

    public Point Location { get; set; }

    public Segment Segment { get; set; }

    public Slice Slice { get; set; }

    public SegmentEditorHitTestType Type { get; set; }

    #endregion
  }
}
