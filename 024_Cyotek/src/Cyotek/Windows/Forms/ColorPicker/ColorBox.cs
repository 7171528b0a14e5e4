using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Shows one colour as a swatch over a checker board, so transparency is visible.
  /// </summary>
  public class ColorBox : Control
  {
    #region Fields

    private Color _color = Color.Black;

    #endregion

    #region Constructors

    public ColorBox()
    {
      this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
    }

    #endregion

    #region Properties

    [Category("Appearance")]
    [DefaultValue(typeof(Color), "Black")]
    public Color Color
    {
      get { return _color; }
      set
      {
        _color = value;
        this.Invalidate();
      }
    }

    #endregion

    #region Methods

    protected override void OnPaint(PaintEventArgs e)
    {
      Rectangle bounds;

      bounds = new Rectangle(0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);

      using (Bitmap tile = ImageBox.CreateCheckerBoxTile(4, Color.Gainsboro, Color.White))
      {
        using (Brush brush = new TextureBrush(tile))
        {
          e.Graphics.FillRectangle(brush, bounds);
        }
      }

      using (Brush brush = new SolidBrush(_color))
      {
        e.Graphics.FillRectangle(brush, bounds);
      }

      e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds);

      base.OnPaint(e);
    }

    #endregion
  }
}
