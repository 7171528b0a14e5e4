/*
 * Draws chosen frames of an animation into one 32-bit ARGB bitmap laid out as a grid, left to
 * right and then top to bottom. The caller sets the animation, the frame index list, the grid
 * size, padding, spacing and background colour through properties, then calls Render, which reads
 * them all and returns a new bitmap.
 */
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Cyotek.GifAnimator.Extensions.SpriteSheet
{
  internal sealed class SpriteSheetBuilder
  {
    #region  Instance Methods

    /// <summary>
    /// Each cell is one frame plus spacing, and the trailing spacing is removed from the total
    /// size. For example, 3 columns of 32 px frames with spacing 4 and padding 2 per side give
    /// 3*36+4-4 = 108 px wide.
    /// </summary>
    public Bitmap Render()
    {
      int y;
      int colWidth;
      int rowHeight;
      Bitmap bitmap;
      int x;
      int width;
      int height;
      int i;

      width = this.Animation.Width + Spacing.Width;
      height = this.Animation.Height + Spacing.Height;
      colWidth = (this.Columns * width) + Padding.Horizontal - Spacing.Width;
      rowHeight = (this.Rows * height) + Padding.Vertical - Spacing.Height;
      y = Padding.Top;
      i = 0;
      // The 32-bit ARGB format keeps any alpha in BackColor and in the frame images.
      bitmap = new Bitmap(colWidth, rowHeight, PixelFormat.Format32bppArgb);
      using (Graphics g = Graphics.FromImage(bitmap))
      {
        int row;

        // Clearing fills the padding and any cells left without a frame.
        g.Clear(this.BackColor);

        for (row = 0; row < this.Rows; row++)
        {
          int col;

          x = Padding.Left;

          for (col = 0; col < this.Columns; col++)
          {
            // Drawing stops once either the frame count or the index list runs out, so later cells
            // show only the background.
            if (i < this.Animation.Frames.Count && i < this.FrameIndices.Length)
            {
              IAnimationFrame frame;
              Image image;

              // The counter i walks FrameIndices in order, so the array decides which frame goes
              // in each cell and in what order.
              frame = this.Animation.Frames[this.FrameIndices[i]];
              image = frame.GetImage(AnimationFrameImageFlags.Transparent);
              g.DrawImageUnscaled(image, x, y);

              x += width;
              i++;
            }
          }

          y += height;
        }
      }

      return bitmap;
    }

    #endregion

    #region  Properties

    public IAnimation Animation
    {
      get
      {
        return this.animation;
      }
      set
      {
        this.animation = value;
      }
    }

    public Color BackColor
    {
      get
      {
        return this.backColor;
      }
      set
      {
        this.backColor = value;
      }
    }

    public int Columns
    {
      get
      {
        return this.columns;
      }
      set
      {
        this.columns = value;
      }
    }

    public int[] FrameIndices
    {
      get
      {
        return this.frameIndices;
      }
      set
      {
        this.frameIndices = value;
      }
    }

    public BoxPadding Padding
    {
      get
      {
        return this.padding;
      }
      set
      {
        this.padding = value;
      }
    }

    public int Rows
    {
      get
      {
        return this.rows;
      }
      set
      {
        this.rows = value;
      }
    }

    public Size Spacing
    {
      get
      {
        return this.spacing;
      }
      set
      {
        this.spacing = value;
      }
    }

    #endregion

    #region  Instance Variables

    private IAnimation animation;
    private Color backColor;
    private int columns;
    private int[] frameIndices;
    private BoxPadding padding;
    private int rows;
    private Size spacing;

    #endregion
  }
}
