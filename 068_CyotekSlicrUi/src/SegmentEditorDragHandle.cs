/*
 * Pairs a drag handle's point with its kind, with no logic or validation.
 */
using System.Drawing;

namespace Cyotek.Slicr.Ui
{
  public class SegmentEditorDragHandle
  {
    #region  Properties

    public Point Location { get; set; }

    public SegmentEditorDragHandleType Type { get; set; }

    #endregion
  }
}
