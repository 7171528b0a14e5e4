/*
 * Adds corner, centre, area and rounding helpers to Rectangle and RectangleF, plus the integer
 * bounding box of a rectangle after a GDI+ matrix transform.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Extension methods for <see cref="Rectangle"/>.
  /// </summary>
  public static class RectangleExtensions
  {
    #region Static Methods

    public static Point BottomLeft(this Rectangle rectangle) => new Point(rectangle.Left, rectangle.Bottom);

    /// <summary>
    /// Right and Bottom are X + Width and Y + Height, one past the last pixel inside the rectangle.
    /// </summary>
    public static Point BottomRight(this Rectangle rectangle) => new Point(rectangle.Right, rectangle.Bottom);

    public static Point Center(this Rectangle rectangle)
    {
      // Integer division truncates: X 0 with Width 5 gives a centre X of 2.
      return new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
    }

    public static int GetArea(this Rectangle rectangle) => rectangle.Width * rectangle.Height;

    public static float GetArea(this RectangleF rectangle) => rectangle.Width * rectangle.Height;

    /// <summary>
    /// Rectangle.Round rounds X, Y, Width and Height each to the nearest integer.
    /// </summary>
    public static Rectangle ToRectangle(this RectangleF rectangle) => Rectangle.Round(rectangle);

    public static Point TopLeft(this Rectangle rectangle) => rectangle.Location;

    public static Point TopRight(this Rectangle rectangle) => new Point(rectangle.Right, rectangle.Top);

    /// <summary>
    /// Returns the smallest rectangle holding the rectangle's corners transformed by the matrix.
    /// </summary>
    public static Rectangle GetBoundingBox(this Rectangle rectangle, Matrix matrix)
    {
      PointF[] corners;
      float left;
      float top;
      float right;
      float bottom;

      // All four corners are taken, since a rotation or skew can make any of them the extreme on
      // an axis.
      corners = new PointF[] { new PointF(rectangle.Left, rectangle.Top), new PointF(rectangle.Right, rectangle.Top), new PointF(rectangle.Right, rectangle.Bottom), new PointF(rectangle.Left, rectangle.Bottom) };
      // TransformPoints overwrites the array in place with the transformed points.
      matrix.TransformPoints(corners);

      // The extremes start at the first corner so the loop needs no sentinel values.
      left = right = corners[0].X;
      top = bottom = corners[0].Y;

      foreach (PointF corner in corners)
      {
        left = System.Math.Min(left, corner.X);
        top = System.Math.Min(top, corner.Y);
        right = System.Math.Max(right, corner.X);
        bottom = System.Math.Max(bottom, corner.Y);
      }

      // Flooring the top-left and ceiling the bottom-right keeps fractional corners inside: an X
      // span from 1.2 to 9.7 gives left 1 and right 10.
      return Rectangle.FromLTRB((int)System.Math.Floor(left), (int)System.Math.Floor(top), (int)System.Math.Ceiling(right), (int)System.Math.Ceiling(bottom));
    }

    #endregion
  }
}
