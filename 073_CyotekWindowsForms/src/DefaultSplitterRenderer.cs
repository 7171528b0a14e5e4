/*
 * Draws a SplitContainer's grip when the splitter is movable: the thumb rectangle is filled with
 * HotColor while hot, then a strip of small bevelled dots is drawn along it; the splitter width is
 * reported as 8 and the thumb height as 115.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Provides rendering of splitters.
  /// </summary>
  public class DefaultSplitterRenderer
    : ISplitterRenderer
  {
    #region Implemented Interfaces

    #region ISplitterRenderer

    void ISplitterRenderer.Draw(PaintEventArgs e, SplitContainer splitter)
    {
      if (!splitter.IsSplitterFixed)
      {
        // X is the inset across the thumb and Y the inset along it; the horizontal branch swaps
        // them.
        Point offset = new Point(3, 14);
        int x;
        int y;
        int width;
        int height;

        if (splitter.IsHot)
        {
          using (SolidBrush brush = new SolidBrush(splitter.HotColor))
          {
            e.Graphics.FillRectangle(brush, splitter.ThumbRectangle);
          }
        }

        const int dotCount = 5;
        if (splitter.Orientation == Orientation.Vertical)
        {
          x = splitter.ThumbRectangle.X + offset.X;
          y = splitter.ThumbRectangle.Y + offset.Y;
          // With a 115-high thumb, (115 - 28) / 5 gives 17, which is used as the loop bound.
          width = (splitter.ThumbRectangle.Height - offset.Y * 2) / dotCount;
          height = 2;
        }
        else
        {
          x = splitter.ThumbRectangle.X + offset.Y;
          y = splitter.ThumbRectangle.Y + offset.X;
          width = (splitter.ThumbRectangle.Width - offset.Y * 2) / dotCount;
          height = 2;
        }

        // width holds a dot count here; the inclusive bound draws 18 dots for a bound of 17.
        for (int i = 0; i <= width; i++)
        {
          this.DrawDot(e.Graphics, i, x, y, height, dotCount, splitter.Orientation);
        }
      }
    }

    int ISplitterRenderer.SplitterWidth
    {
      get { return 8; }
    }

    int ISplitterRenderer.ThumbHeight
    {
      get { return 115; }
    }

    #endregion ISplitterRenderer

    #endregion Implemented Interfaces

    #region Methods

    private void DrawDot(Graphics g, int index, int x, int y, int dotSize, int dotCount, Orientation orientation)
    {
      if (orientation == Orientation.Vertical)
      {
        y += (index * dotCount);
      }
      else
      {
        x += (index * dotCount);
      }

      // Each dot is stepped dotCount pixels along the thumb, then outlined and given one-pixel
      // highlight and shadow marks.
      g.DrawRectangle(SystemPens.ControlLight, x, y, dotSize, dotSize);

      g.DrawRectangle(SystemPens.ControlLightLight, x + 1, y + 1, 1, 1);
      g.DrawRectangle(SystemPens.ControlDarkDark, x, y, 1, 1);
      g.DrawLine(SystemPens.ControlDark, x, y, x, y + 1);
      g.DrawLine(SystemPens.ControlDark, x, y, x + 1, y);
    }

    #endregion Methods
  }
}
