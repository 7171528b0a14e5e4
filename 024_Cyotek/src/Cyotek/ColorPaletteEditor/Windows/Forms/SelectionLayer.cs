/*
 * Adds selection highlighting to p's painting. When a selection exists, the image viewport outside
 * it is dimmed. The selection itself is outlined in SelectionColor, clipped to the displayed
 * image.
 */
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms.Demo;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  internal class SelectionLayer : p
  {
    #region Methods

    protected override void DrawImage(Graphics graphics)
    {
      base.DrawImage(graphics);

      if (!this.SelectionRegion.IsEmpty)
      {
        Rectangle viewPort = GetImageViewPort();

        // Alpha 128 of 255 gives black at about half opacity.
        using (Brush overlayBrush = new SolidBrush(Color.FromArgb(128, Color.Black)))
        {
          // Excluding the selection from the clip lets one fill dim the whole viewport except the
          // selected area; ResetClip then restores normal painting.
          graphics.SetClip(GetOffsetRectangle(this.SelectionRegion), System.Drawing.Drawing2D.CombineMode.Exclude);
          graphics.FillRectangle(overlayBrush, viewPort);
          graphics.ResetClip();
        }
      }
    }

    protected override void DrawSelection(PaintEventArgs e)
    {
      Rectangle viewPort;
      RectangleF selection;

      viewPort = this.GetInsideViewPort(true);

      // constrain the selection drawing to the displayed image
      e.Graphics.SetClip(viewPort);

      // work out the coordinates
      selection = GetOffsetRectangle(this.SelectionRegion);

      using (Pen pen = new Pen(this.SelectionColor))
      {
        e.Graphics.DrawRectangle(pen, selection.X, selection.Y, selection.Width, selection.Height);
      }

      e.Graphics.ResetClip();
    }

    #endregion
  }
}
