/*
 * A dialog that asks the user what they were doing when an error happened, then sends or saves the
 * report. The constructor stores the exceptions and options, OnLoad fills the email and identifier
 * boxes from saved settings, and OK writes them back before sending. If the first option is
 * checked, every exception is sent through ErrorReporter.SendReport; otherwise only the first
 * becomes a packet saved to the desktop. The dialog closes only when that call returns true.
 */
using System;
using System.Windows.Forms;
using Cyotek.ExceptionHandler.Properties;

namespace Cyotek.ExceptionHandler
{
  internal partial class ErrorReportDialog : ErrorDialog
  {
    #region Instance Fields
    private readonly Exception[] _exceptionList;
    private readonly DateTime _exceptionTime;
    private readonly string[] _ignores;
    private readonly bool _showStackTrace;
    #endregion
    #region Constructors
    public ErrorReportDialog()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Chaining to the parameterless constructor builds the controls before the fields and the
    /// message text are set.
    /// </summary>
    public ErrorReportDialog(Exception[] exceptionList, DateTime exceptionTime, bool showStackTrace, string message, string[] ignores)
      : this()
    {
      _ignores = ignores;
      _exceptionList = exceptionList;
      _exceptionTime = exceptionTime;
      _showStackTrace = showStackTrace;
      this.MessageTextBox.Text = message;

      // The identifier box is only enabled for exactly one exception, and an empty list disables
      // it too.
      this._errorDetailsTextBox.Enabled = this._exceptionList.Length == 1;
    }
    #endregion

    private void _cancelButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;

      this.Close();
    }

    private void _okButton_Click(object sender, EventArgs e)
    {
      bool close;

      // Disabling OK stops a second click while the report is being sent.
      this._okButton.Enabled = false;

      // try and send
      Cursor.Current = Cursors.WaitCursor;

      ErrorReporter.WriteSetting(StringResources.GetCachedString(23457), this._toEmailTextBox.Text);
      ErrorReporter.WriteSetting(StringResources.GetCachedString(23476), this._errorDetailsTextBox.Text);

      if (this._includeRadioButton.Checked)
      {
        close = ErrorReporter.SendReport(this._exceptionList, this._exceptionTime, this._showStackTrace, this._toEmailTextBox.Text, this._errorDetailsTextBox.Text, this.MessageTextBox.Text, this._ignores);
      }
      else
      {
        // Only the first exception goes into the packet, so an empty list would throw here.
        close = ErrorReporter.SaveReportToDesktop(ErrorReporter.BuildPacket(this._exceptionList[0], this._exceptionTime, this._showStackTrace, this.MessageTextBox.Text, this._toEmailTextBox.Text, this._errorDetailsTextBox.Text, this._ignores).ToString(true));
      }

      Cursor.Current = Cursors.Default;
      this._okButton.Enabled = true;

      if (close)
      {
        this.DialogResult = DialogResult.OK;

        this.Close();
      }
      else
      {
        // None keeps the dialog open, so the user can try again after a failed send or save.
        this.DialogResult = DialogResult.None;
      }
    }

    /// <summary>
    /// Designer-created components are released before the base form is disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      this._toEmailTextBox.Text = ErrorReporter.ReadSetting<string>(StringResources.GetCachedString(23430), string.Empty);
      this._errorDetailsTextBox.Text = ErrorReporter.ReadSetting<string>(StringResources.GetCachedString(23483), string.Empty);
    }
  }
}
