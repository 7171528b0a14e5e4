using System.Drawing;

namespace Cyotek.Drawing
{
  /// <summary>
  ///   Provides additional methods for the <see cref="Point" /> structure
  /// </summary>
  public static class PointExtensions
  {
    #region Methods

    /// <summary>
    ///   Returns a new Point that is clamped to the edges of the specified rectangle
    /// </summary>
    /// <param name="point">The point to clamp.</param>
    /// <param name="size">The size of the point, which will affect the calculations on right and bottom edges.</param>
    /// <param name="rectangle">The bounds.</param>
    /// <returns>
    ///   Value of <paramref name="point" /> if it already fits within the rectangle; otherwise, a new point which has
    ///   been moved to the nearest edge
    /// </returns>
    public static Point ClampWithin(this Point point, Size size, Rectangle rectangle)
    {
      // Clamps the whole shape, not just its origin, so the far edge stays inside the rectangle as
      // well.
      var x = point.X;
      var y = point.Y;

      if (x < rectangle.Left)
      {
        x = rectangle.Left;
      }

      // The right edge check runs after the left one, so a shape wider than the rectangle ends up
      // aligned to the right and starts left of rectangle.Left.
      if (x + size.Width > rectangle.Right)
      {
        x = rectangle.Right - size.Width;
      }

      if (y < rectangle.Top)
      {
        y = rectangle.Top;
      }

      // As with x, a shape taller than the rectangle ends up aligned to the bottom and pokes out
      // past the top.
      if (y + size.Height > rectangle.Bottom)
      {
        y = rectangle.Bottom - size.Height;
      }

      return new Point(x, y);
    }

    /// <summary>
    ///   Determines whether the point's coordinates are greater than specified value.
    /// </summary>
    /// <param name="point">The point to check.</param>
    /// <param name="compare">The point to compare.</param>
    /// <returns>
    ///   <c>true</c> if any coordinate in the <paramref name="point" /> is greater than the respective coordinate in
    ///   <paramref name="compare" />; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsGreaterThan(this Point point, Point compare)
    {
      // True when either coordinate is greater, not both; (5, 0) is greater than (0, 5), and so is
      // (0, 5) than (5, 0).
      return point.X > compare.X || point.Y > compare.Y;
    }

    /// <summary>
    ///   Determines whether the point's coordinates are greater than or equal to a specified value.
    /// </summary>
    /// <param name="point">The point to check.</param>
    /// <param name="compare">The point to compare.</param>
    /// <returns>
    ///   <c>true</c> if any coordinate in the <paramref name="point" /> is greater than or equal to the respective
    ///   coordinate in <paramref name="compare" />; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsGreaterThanOrEqualTo(this Point point, Point compare)
    {
      // Either coordinate is enough, so equal points give true here and also from
      // IsLessThanOrEqualTo.
      return point.X >= compare.X || point.Y >= compare.Y;
    }

    /// <summary>
    ///   Determines whether the point's coordinates are less than a specified value.
    /// </summary>
    /// <param name="point">The point to check.</param>
    /// <param name="compare">The point to compare.</param>
    /// <returns>
    ///   <c>true</c> if any coordinate in the <paramref name="point" /> is less than the respective coordinate in
    ///   <paramref name="compare" />; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsLessThan(this Point point, Point compare)
    {
      // As with the greater-than checks, one coordinate is enough, so a point can be both less and
      // greater than another.
      return point.X < compare.X || point.Y < compare.Y;
    }

    /// <summary>
    ///   Determines whether the point's coordinates are less than or equal to a specified value.
    /// </summary>
    /// <param name="point">The point to check.</param>
    /// <param name="compare">The point to compare.</param>
    /// <returns>
    ///   <c>true</c> if any coordinate in the <paramref name="point" /> is less than or equal to the respective coordinate
    ///   in <paramref name="compare" />; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsLessThanOrEqualTo(this Point point, Point compare)
    {
      return point.X <= compare.X || point.Y <= compare.Y;
    }

    /// <summary>
    ///   Creates a rectangle from the point location, inflated by the specified number.
    /// </summary>
    /// <param name="center">The center.</param>
    /// <param name="halfSize">The number of pixels to increase the size of the rectangle by, in all four directions.</param>
    /// <returns>
    ///   A <see cref="RectangleF" /> that surrounds the point location, inflated by the specified number.
    /// </returns>
    public static RectangleF RectangleFromCenter(this PointF center, float halfSize)
    {
      // Starts from an empty rectangle at the point and grows it by halfSize each way: centre (10,
      // 10) with halfSize 3 gives x 7, y 7, width 6, height 6.
      return RectangleF.Inflate(new RectangleF(center.X, center.Y, 0, 0), halfSize, halfSize);
    }

    /// <summary>
    ///   Creates a rectangle from the point location, inflated by the specified number.
    /// </summary>
    /// <param name="center">The center.</param>
    /// <param name="halfSize">The number of pixels to increase the size of the rectangle by, in all four directions.</param>
    /// <returns>
    ///   A <see cref="RectangleF" /> that surrounds the point location, inflated by the specified number.
    /// </returns>
    public static RectangleF RectangleFromCenter(this Point center, float halfSize)
    {
      // The integer point is widened to float, so the result matches the PointF overload at the
      // same coordinates.
      return RectangleF.Inflate(new RectangleF(center.X, center.Y, 0, 0), halfSize, halfSize);
    }

    #endregion Methods
  }
}
