/*
 * Builds a small fixed-layout error dialog around one exception. The details button previews the
 * report as indented JSON through ErrorReporter.BuildPacket. The send button hands the same
 * exception, start time, contact email and tags to ExceptionManager.ShowSendReportDialog, so both
 * paths describe the same moment and data.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ExceptionHandler
{
  /// <summary>
  /// Non-fatal error dialog: says which action failed and why, and lets the user view the report
  /// details or send a report before carrying on.
  /// </summary>
  internal class ExceptionDialog2 : ErrorDialog
  {
    #region Fields

    private readonly Exception _exception;

    private readonly DateTime _startTime;

    private readonly string[] _tags;

    #endregion

    #region Constructors

    public ExceptionDialog2(Exception exception, string action, string description, string[] tags)
    {
      Label messageLabel;
      Button detailsButton;
      Button sendButton;
      Button closeButton;

      _exception = exception;
      // A null tag list becomes an empty array, so the report calls always receive an array.
      _tags = tags ?? new string[0];
      _startTime = DateTime.UtcNow;

      this.Text = action;
      this.ClientSize = new Size(420, 150);

      // Shows the caller's description, a blank line, and then the message of the innermost
      // exception from GetBaseException.
      messageLabel = new Label
      {
        Text = description + Environment.NewLine + Environment.NewLine + exception.GetBaseException().Message,
        Bounds = new Rectangle(12, 12, 396, 90)
      };

      detailsButton = new Button { Text = "&Details...", Bounds = new Rectangle(12, 115, 90, 23) };
      sendButton = new Button { Text = "&Send Report...", Bounds = new Rectangle(222, 115, 105, 23) };
      closeButton = new Button { Text = "&Close", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(333, 115, 75, 23) };

      detailsButton.Click += this.DetailsButtonClickHandler;
      sendButton.Click += this.SendButtonClickHandler;

      this.Controls.AddRange(new Control[] { messageLabel, detailsButton, sendButton, closeButton });
      // Enter and Esc both close the dialog without sending.
      this.AcceptButton = closeButton;
      this.CancelButton = closeButton;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Read only when a button is clicked, so it can be set after construction as long as that
    /// happens before the user acts.
    /// </summary>
    public string ContactEmail { get; set; }

    #endregion

    #region Methods

    private void DetailsButtonClickHandler(object sender, EventArgs e)
    {
      string text;

      text = ErrorReporter.BuildPacket(_exception, _startTime, false, string.Empty, string.Empty, this.ContactEmail, _tags).ToString(true);

      using (ExceptionDetailsDialog dialog = new ExceptionDetailsDialog(text))
      {
        dialog.ShowDialog(this);
      }
    }

    private void SendButtonClickHandler(object sender, EventArgs e)
    {
      // The dialog closes only when the send dialog returns true. Otherwise it stays open so the
      // user can try again or close it.
      if (ExceptionManager.ShowSendReportDialog(new[] { _exception }, _startTime, true, this.ContactEmail, _tags))
      {
        this.Close();
      }
    }

    #endregion
  }
}
