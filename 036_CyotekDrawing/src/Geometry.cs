/*
 * Computes how far to shift an element so it sits at an anchor edge inside a container, one axis
 * at a time: centred, pushed to the far side, or left at zero.
 */
namespace Cyotek.Drawing
{
  /// <summary>Handles geometry tasks, such as calculating anchor offsets.</summary>
  public static class Geometry
  {
    #region Methods

    public static int GetAnchorOffsetX(int containerWidth, int elementWidth, AnchorEdge edge)
    {
      int offset;

      switch (edge)
      {
        case AnchorEdge.Top:
        case AnchorEdge.Middle:
        case AnchorEdge.Bottom:
          // Integer division truncates, so container 100 and element 31 give 34. An element wider
          // than its container gives a negative offset: 50 and 80 give -15.
          offset = (containerWidth - elementWidth) / 2;
          break;

        case AnchorEdge.TopRight:
        case AnchorEdge.Right:
        case AnchorEdge.BottomRight:
          offset = (containerWidth - elementWidth);
          break;

        // Left-side edges and any unlisted value keep the element at the near edge.
        default:
          offset = 0;
          break;
      }

      return offset;
    }

    /// <summary>
    /// y1 is used as the container height and y2 as the element height, following the same rules as
    /// the horizontal case.
    /// </summary>
    public static int GetAnchorOffsetY(int y1, int y2, AnchorEdge edge)
    {
      int result;

      switch (edge)
      {
        case AnchorEdge.Left:
        case AnchorEdge.Middle:
        case AnchorEdge.Right:
          result = (y1 - y2) / 2;
          break;

        case AnchorEdge.BottomLeft:
        case AnchorEdge.Bottom:
        case AnchorEdge.BottomRight:
          result = (y1 - y2);
          break;

        default:
          result = 0;
          break;
      }

      return result;
    }

    #endregion Methods
  }
}
