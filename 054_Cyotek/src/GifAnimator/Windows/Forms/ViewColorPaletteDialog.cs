using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.Windows.Forms
{
  /// <summary>
  /// Shows the colours of a palette as a grid of swatches; the clicked swatch is the
  /// <see cref="Color"/> (and <see cref="SelectedIndex"/>) of the dialog.
  /// </summary>
  public class ViewColorPaletteDialog : Dialog
  {
    #region Constants

    private const int _cellSize = 16;

    private const int _columns = 16;

    #endregion

    #region Fields

    private readonly Panel _grid;

    private readonly Label _label;

    private readonly ArgbColorPalette _palette;

    private int _selectedIndex;

    #endregion

    #region Constructors

    public ViewColorPaletteDialog(ArgbColorPalette palette, bool canChoose)
    {
      Button okButton;
      int rows;

      _palette = palette ?? new ArgbColorPalette(new Color[0]);
      _selectedIndex = -1;
      rows = Math.Max(1, (_palette.Count + _columns - 1) / _columns);

      this.Text = "Palette";
      this.ClientSize = new Size(_columns * _cellSize + 24, rows * _cellSize + 80);

      _grid = new Panel { Bounds = new Rectangle(12, 12, _columns * _cellSize + 1, rows * _cellSize + 1) };
      _grid.Paint += this.GridPaint;
      _grid.MouseDown += this.GridMouseDown;
      _grid.DoubleClick += (sender, e) => { if (canChoose && _selectedIndex != -1) { this.DialogResult = DialogResult.OK; } };
      _label = new Label { Bounds = new Rectangle(12, _grid.Bottom + 6, this.ClientSize.Width - 24, 20), Text = string.Format("{0} colors", _palette.Count) };
      okButton = new Button { Text = canChoose ? "OK" : "Close", DialogResult = canChoose ? DialogResult.OK : DialogResult.Cancel, Bounds = new Rectangle(this.ClientSize.Width - (canChoose ? 174 : 87), this.ClientSize.Height - 35, 75, 23) };

      this.Controls.Add(_grid);
      this.Controls.Add(_label);
      this.Controls.Add(okButton);
      this.AcceptButton = okButton;
      this.CancelButton = okButton;

      if (canChoose)
      {
        Button cancelButton;

        cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(this.ClientSize.Width - 87, this.ClientSize.Height - 35, 75, 23) };
        this.Controls.Add(cancelButton);
        this.CancelButton = cancelButton;
      }
    }

    #endregion

    #region Properties

    public Color Color
    {
      get { return _selectedIndex != -1 ? _palette[_selectedIndex].ToColor() : Color.Empty; }
      set { this.SelectedIndex = _palette.IndexOf(value); }
    }

    public int SelectedIndex
    {
      get { return _selectedIndex; }
      set
      {
        _selectedIndex = value >= 0 && value < _palette.Count ? value : -1;
        _label.Text = _selectedIndex != -1 ? string.Format("Index {0}: {1}", _selectedIndex, ColorTranslator.ToHtml(this.Color)) : string.Format("{0} colors", _palette.Count);
        _grid.Invalidate();
      }
    }

    #endregion

    #region Methods

    private void GridMouseDown(object sender, MouseEventArgs e)
    {
      int index;

      index = (e.Y / _cellSize) * _columns + e.X / _cellSize;

      if (e.X < _columns * _cellSize && index < _palette.Count)
      {
        this.SelectedIndex = index;
      }
    }

    private void GridPaint(object sender, PaintEventArgs e)
    {
      for (int i = 0; i < _palette.Count; i++)
      {
        Rectangle bounds;

        bounds = new Rectangle((i % _columns) * _cellSize, (i / _columns) * _cellSize, _cellSize, _cellSize);

        using (Brush brush = new SolidBrush(_palette[i].ToColor()))
        {
          e.Graphics.FillRectangle(brush, bounds);
        }

        e.Graphics.DrawRectangle(i == _selectedIndex ? Pens.White : Pens.Black, bounds);
      }
    }

    #endregion
  }

  /// <summary>
  /// Shows a palette.
  /// </summary>
  public class ViewPaletteDialog : ViewColorPaletteDialog
  {
    #region Constructors

    public ViewPaletteDialog(ArgbColorPalette palette)
      : base(palette, false)
    {
    }

    #endregion
  }

  /// <summary>
  /// Picks one colour of a palette.
  /// </summary>
  public class ChooseColorFromPaletteDialog : ViewColorPaletteDialog
  {
    #region Constructors

    public ChooseColorFromPaletteDialog(ArgbColorPalette palette)
      : base(palette, true)
    {
    }

    #endregion
  }

  /// <summary>
  /// Picks the transparent colour of frames from the palette they share.
  /// </summary>
  public class EditFrameTransparencyDialog : ChooseColorFromPaletteDialog
  {
    #region Constructors

    public EditFrameTransparencyDialog(IAnimation animation, IAnimationFrame[] frames, IGifAnimatorSettings settings)
      : base(frames.Length == 0 || frames[0].UseGlobalPalette ? animation.Palette : frames[0].Palette)
    {
      this.Text = "Transparent Color";

      if (frames.Length != 0 && frames[0].IsTransparent)
      {
        this.SelectedIndex = frames[0].TransparentColorIndex;
      }
    }

    #endregion

    #region Properties

    public int TransparencyIndex => this.SelectedIndex;

    #endregion
  }
}
