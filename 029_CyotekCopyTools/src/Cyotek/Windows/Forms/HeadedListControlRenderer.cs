/*
 * Holds three drawing helpers that share no state and work only from their arguments: a list
 * renderer that splits an item's text into a bold heading and a wrapped description below it and
 * makes rows tall enough for both, a function that places a size inside an area by
 * ContentAlignment, and one that fills an arrow triangle inside a rectangle pointing a given way.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Draws list items whose text is a heading line then a description: the first line in bold.
  /// </summary>
  internal class HeadedListControlRenderer : ListControlRenderer
  {
    #region Methods

    public override void DrawItemText(IListControl parent, ListControlDrawItemEventArgs e)
    {
      string[] lines;
      Rectangle bounds;
      Color color;

      // With a count of 2 the second part is everything after the first break, so any further
      // lines stay in the description; empty or null text yields no parts and an empty heading.
      lines = (e.Item?.Text ?? string.Empty).Split(new[] { '\r', '\n' }, 2, System.StringSplitOptions.RemoveEmptyEntries);
      // The text starts past the indent offset, the image if any and a 6-pixel gap; for example
      // Left 0, Offset 4 and a 16-pixel image put the text at x 26.
      bounds = Rectangle.FromLTRB(e.Bounds.Left + e.Offset + (e.Image?.Width ?? 0) + 6, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom);
      color = this.IsSelected(parent, e) ? parent.HighlightForeColor : parent.ForeColor;

      using (Font font = new Font(parent.Font, FontStyle.Bold))
      {
        TextRenderer.DrawText(e.Graphics, lines.Length > 0 ? lines[0] : string.Empty, font, bounds, color, TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        // The description starts one bold-font line below the heading, inside the same remaining
        // bounds.
        bounds.Y += font.Height;
      }

      if (lines.Length > 1)
      {
        // Trim removes whitespace left at either end of the remainder, such as a line-break
        // character after the first split; WordBreak lets the description wrap within the bounds.
        TextRenderer.DrawText(e.Graphics, lines[1].Trim(), parent.Font, bounds, color, TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
      }
    }

    public override SizeF MeasureItem(IListControl parent, Graphics g, ImageComboItem item)
    {
      SizeF size;

      size = base.MeasureItem(parent, g, item);

      // Rows are at least two lines of the list font plus 6 pixels: with a font height of 13 an
      // item is at least 32 high, even when the base measure is smaller.
      return new SizeF(size.Width, System.Math.Max(size.Height, parent.Font.Height * 2 + 6));
    }

    #endregion
  }

  internal static class RenderSupport
  {
    #region Static Methods

    public static Point GetPointAligned(Size size, Size area, ContentAlignment alignment)
    {
      int x;
      int y;

      // Centre columns get half the spare width, right columns all of it, left columns none; a
      // size of 20 in an area of 100 gives x 40 for MiddleCenter and 80 for TopRight, and a size
      // larger than the area gives a negative offset.
      x = (alignment & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0 ? (area.Width - size.Width) / 2
        : (alignment & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0 ? area.Width - size.Width : 0;
      // Rows work the same way; integer division rounds an odd spare toward zero, so 15 spare
      // pixels give y 7 for a middle row.
      y = (alignment & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0 ? (area.Height - size.Height) / 2
        : (alignment & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0 ? area.Height - size.Height : 0;

      return new Point(x, y);
    }

    #endregion
  }

  internal static class ShapePaint
  {
    #region Static Methods

    /// <summary>
    /// Fills a triangle pointing in the given direction inside the bounds.
    /// </summary>
    public static void DrawArrowHead(Graphics g, Rectangle bounds, Color color, Cyotek.Drawing.Direction direction)
    {
      Point[] points;

      // Each case lists the two corners of the base edge and then the tip at the middle of the
      // opposite edge; any direction other than Left, Up or Down, Right included, points right.
      switch (direction)
      {
        case Cyotek.Drawing.Direction.Left:
          points = new[] { new Point(bounds.Right, bounds.Top), new Point(bounds.Right, bounds.Bottom), new Point(bounds.Left, bounds.Top + bounds.Height / 2) };
          break;
        case Cyotek.Drawing.Direction.Up:
          points = new[] { new Point(bounds.Left, bounds.Bottom), new Point(bounds.Right, bounds.Bottom), new Point(bounds.Left + bounds.Width / 2, bounds.Top) };
          break;
        case Cyotek.Drawing.Direction.Down:
          points = new[] { new Point(bounds.Left, bounds.Top), new Point(bounds.Right, bounds.Top), new Point(bounds.Left + bounds.Width / 2, bounds.Bottom) };
          break;
        default:
          points = new[] { new Point(bounds.Left, bounds.Top), new Point(bounds.Left, bounds.Bottom), new Point(bounds.Right, bounds.Top + bounds.Height / 2) };
          break;
      }

      using (Brush brush = new SolidBrush(color))
      {
        g.FillPolygon(brush, points);
      }
    }

    #endregion
  }
}
