using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Asks for one line of text. ShowInputDialog returns the text entered, or null when cancelled.
  /// </summary>
  public class InputDialog : Dialog
  {
    #region Fields

    private readonly Label _promptLabel;

    private readonly TextBox _valueTextBox;

    #endregion Fields

    #region Constructors

    public InputDialog()
    {
      Button okButton;
      Button cancelButton;

      _promptLabel = new Label { AutoSize = false, Location = new Point(12, 9), Size = new Size(360, 40) };
      _valueTextBox = new TextBox { Location = new Point(12, 52), Size = new Size(360, 20), Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right };
      okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(216, 84), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(297, 84), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };

      this.ClientSize = new Size(384, 119);
      this.Controls.AddRange(new Control[] { _promptLabel, _valueTextBox, okButton, cancelButton });
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
    }

    #endregion Constructors

    #region Properties

    public string Prompt
    {
      get { return _promptLabel.Text; }
      set { _promptLabel.Text = value; }
    }

    public string Value
    {
      get { return _valueTextBox.Text; }
      set { _valueTextBox.Text = value; }
    }

    #endregion Properties

    #region Methods

    public static string ShowInputDialog(string prompt, string caption, string defaultValue)
    {
      return ShowInputDialog(null, prompt, caption, defaultValue);
    }

    public static string ShowInputDialog(IWin32Window owner, string prompt, string caption)
    {
      return ShowInputDialog(owner, prompt, caption, null);
    }

    public static string ShowInputDialog(IWin32Window owner, string prompt, string caption, string defaultValue)
    {
      using (InputDialog dialog = new InputDialog { Text = caption, Prompt = prompt, Value = defaultValue })
      {
        return dialog.ShowDialog(owner) == DialogResult.OK ? dialog.Value : null;
      }
    }

    #endregion Methods
  }
}
