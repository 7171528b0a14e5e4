/*
 * Builds its controls in code around a 0–100 spin box that starts at the options' JPEG compression
 * level. Only the OK button's click writes the spin box value back, so Cancel, Esc or closing the
 * form leaves the options unchanged.
 */
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Slicr.Ui
{
  /// <summary>
  /// Sets the JPEG compression level of output options; OK writes it back.
  /// </summary>
  public class JpegImageFormatOptionsDialog : Dialog
  {
    #region Fields

    private readonly NumericUpDown _levelNumericUpDown;

    private readonly OutputOptions _options;

    #endregion

    #region Constructors

    public JpegImageFormatOptionsDialog(OutputOptions options)
    {
      Button okButton;
      Button cancelButton;

      _options = options;

      this.Text = "JPEG Options";
      this.ClientSize = new System.Drawing.Size(260, 80);
      // A stored level outside 0–100 makes setting Value throw ArgumentOutOfRangeException.
      _levelNumericUpDown = new NumericUpDown { Minimum = 0, Maximum = 100, Value = options.JpegCompressionLevel, Left = 130, Top = 12, Width = 120 };
      okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 94, Top = 48 };
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 175, Top = 48 };
      // DecimalPlaces stays at 0, so the cast from decimal loses nothing.
      okButton.Click += (sender, e) => _options.JpegCompressionLevel = (int)_levelNumericUpDown.Value;

      this.Controls.AddRange(new Control[] { new Label { Text = "Compression level:", Left = 8, Top = 14, AutoSize = true }, _levelNumericUpDown, okButton, cancelButton });
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
    }

    #endregion
  }
}
