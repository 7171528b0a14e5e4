// Asks for a date and time (used by 028's SetNextRunTimeCommand; the Cyotek dialog is not in the parts).
using System;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.Editors
{
  public class ChooseDateDialog : Dialog
  {
    #region Fields

    private readonly DateTimePicker _picker;

    #endregion

    #region Constructors

    public ChooseDateDialog()
    {
      Button okButton;
      Button cancelButton;

      _picker = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "g", Left = 12, Top = 36, Width = 260 };
      okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 116, Top = 70 };
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 197, Top = 70 };

      this.ClientSize = new System.Drawing.Size(284, 105);
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
      this.Controls.AddRange(new Control[] { new Label { Name = "promptLabel", Left = 12, Top = 12, Width = 260 }, _picker, okButton, cancelButton });
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// The chosen date, or null when cancelled; with includeTime false only the date part is returned.
    /// </summary>
    public static DateTime? ChooseDate(string prompt, bool includeTime)
    {
      using (ChooseDateDialog dialog = new ChooseDateDialog())
      {
        dialog.Text = Application.ProductName;
        dialog.Controls["promptLabel"].Text = prompt;
        dialog._picker.CustomFormat = includeTime ? "g" : "d";

        return dialog.Run() ? includeTime ? dialog._picker.Value : dialog._picker.Value.Date : (DateTime?)null;
      }
    }

    #endregion
  }
}
