using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  /// <summary>
  /// Asks for the size of a new palette and the colour its entries start with.
  /// </summary>
  public class NewPaletteDialog : Dialog
  {
    #region Fields

    private readonly ColorButton _colorButton;

    private readonly System.Windows.Forms.NumericUpDown _sizeUpDown;

    #endregion

    #region Constructors

    public NewPaletteDialog(IPaletteEditorSettings settings)
    {
      Button okButton;
      Button cancelButton;

      this.Settings = settings;
      this.Text = "New Palette";
      this.ClientSize = new Size(300, 110);
      _sizeUpDown = new System.Windows.Forms.NumericUpDown { Minimum = 1, Maximum = 65536, Value = 256, Location = new Point(130, 12), Width = 80 };
      _colorButton = new ColorButton { Color = Color.Black, Location = new Point(130, 40), Size = new Size(80, 23) };
      okButton = new Button { Text = "&OK", DialogResult = DialogResult.OK, Location = new Point(132, 76) };
      cancelButton = new Button { Text = "&Cancel", DialogResult = DialogResult.Cancel, Location = new Point(213, 76) };

      this.Controls.Add(new Label { Text = "&Number of colours:", AutoSize = true, Location = new Point(12, 14) });
      this.Controls.Add(_sizeUpDown);
      this.Controls.Add(new Label { Text = "&Default colour:", AutoSize = true, Location = new Point(12, 45) });
      this.Controls.Add(_colorButton);
      this.Controls.Add(okButton);
      this.Controls.Add(cancelButton);
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
    }

    #endregion

    #region Properties

    public Color DefaultColor => _colorButton.Color;

    public int PaletteSize => (int)_sizeUpDown.Value;

    #endregion
  }
}
