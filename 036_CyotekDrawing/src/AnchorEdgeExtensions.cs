using System.Drawing;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Extension methods for <see cref="AnchorEdge"/>.
  /// </summary>
  public static class AnchorEdgeExtensions
  {
    #region Static Methods

    /// <summary>
    /// Returns the direction of the edge from the centre: X and Y are -1, 0 or 1 (0, 0 for None and Middle).
    /// </summary>
    public static Point GetVector(this AnchorEdge edge)
    {
      int index;

      index = (int)edge - 1;

      return edge == AnchorEdge.None ? Point.Empty : new Point(index % 3 - 1, index / 3 - 1);
    }

    #endregion
  }
}
