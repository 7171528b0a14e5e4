/*
 * Shows a modal credential prompt tied to one AuthenticationEventArgs: on load it fills the site
 * and realm into the message template, and the buttons write the outcome back into that same
 * object. OK stores a credential built from the two text boxes and Cancel sets the Cancel flag, so
 * callers read the result from the event args after the dialog closes.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Embedded
{
  /// <summary>
  /// Defines a dialog that can be used to get authentication credentials
  /// </summary>
  internal partial class AuthenticationDialog : System.Windows.Forms.Form // Cyotek.Web.Crawler.Form would be found first
  {
    #region Fields

    private readonly AuthenticationEventArgs _eventArgs;

    private IContainer _components;

    private Button _cancelButton;

    private Label _databaseLabel;

    private Label _passwordLabel;

    private Button _submitButton;

    private TextBox _passwordTextBox;

    private TextBox _databaseTextBox;

    private TextBox _uriTextBox;

    #endregion

    #region Constructors

    public AuthenticationDialog()
    {
      this.InitializeComponent();
    }

    public AuthenticationDialog(AuthenticationEventArgs e)
      : this()
    {
      _eventArgs = e;
    }

    #endregion

    #region Methods

    protected override void OnLoad(global::System.EventArgs e)
    {
      base.OnLoad(e);

      if (_eventArgs != null)
      {
        // The designer text holds {0} and {1} placeholders; without event args the raw template is
        // shown.
        _uriTextBox.Text = string.Format(_uriTextBox.Text, _eventArgs.Uri, _eventArgs.Realm);
      }
    }

    private void CancelButton_Click(object sender, global::System.EventArgs e)
    {
      // Both button handlers write to _eventArgs, so they need the constructor that takes event
      // args.
      _eventArgs.Cancel = true;
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void SubmitButton_Click(object sender, global::System.EventArgs e)
    {
      _eventArgs.Credentials = new AuthenticationCredential(_databaseTextBox.Text, _passwordTextBox.Text);
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion
  }
}
