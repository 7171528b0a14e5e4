using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.Demo
{
  /// <summary>
  /// Image box of the demo pages whose selection outline is drawn by an overridable method.
  /// </summary>
  internal class p : ImageBox
  {
    #region Methods

    protected virtual void DrawSelection(PaintEventArgs e)
    {
    }

    protected Rectangle GetInsideViewPort(bool includePadding)
    {
      Rectangle client;

      client = this.ClientRectangle;

      return includePadding ? new Rectangle(client.X + this.Padding.Left, client.Y + this.Padding.Top, client.Width - this.Padding.Horizontal, client.Height - this.Padding.Vertical) : client;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      if (!this.SelectionRegion.IsEmpty)
      {
        this.DrawSelection(e);
      }
    }

    #endregion
  }
}
