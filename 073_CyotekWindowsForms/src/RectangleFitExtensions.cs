/*
 * Clamps a rectangle into an area: the size is first cut to the area's size, then the position is
 * slid back inside.
 */
using System;
using System.Drawing;

namespace Cyotek.Windows.Forms
{
  internal static class RectangleFitExtensions
  {
    #region Methods

    /// <summary>
    /// Moves (and if needed shrinks) the bounds so they lie inside the area.
    /// </summary>
    public static Rectangle Fit(this Rectangle area, Rectangle bounds)
    {
      int width;
      int height;

      width = Math.Min(bounds.Width, area.Width);
      height = Math.Min(bounds.Height, area.Height);

      // The right and bottom limits are applied first and the left and top limits win. For area
      // (0, 0, 100, 100) and bounds (90, -5, 30, 20): x = max(0, min(90, 70)) = 70 and y = max(0,
      // min(-5, 80)) = 0, giving (70, 0, 30, 20).
      return new Rectangle(Math.Max(area.Left, Math.Min(bounds.X, area.Right - width)), Math.Max(area.Top, Math.Min(bounds.Y, area.Bottom - height)), width, height);
    }

    /// <summary>
    /// Builds the bounds rectangle and passes it to the Rectangle overload.
    /// </summary>
    public static Rectangle Fit(this Rectangle area, int left, int top, int width, int height)
    {
      return area.Fit(new Rectangle(left, top, width, height));
    }

    #endregion Methods
  }
}
