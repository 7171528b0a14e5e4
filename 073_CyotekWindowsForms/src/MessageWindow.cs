/*
 * Static helpers that show message boxes, confirmations, warnings and exception reports, choosing
 * between a task dialog and a classic message box. Most Show overloads fill in defaults, such as
 * the active form as owner, the product name as caption, Button1 and empty instruction text. They
 * then funnel into the seven-argument Show, which moves to the owner's UI thread when needed and
 * picks the dialog type. The exception overloads build their own task dialog with a checkbox and
 * may then open the error-report dialog.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Cyotek.ExceptionHandler;

namespace Cyotek.Windows.Forms
{
  [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Show")]
  public static class MessageWindow
  {
    #region  Static Methods

    public static bool Confirm(string text)
    {
      return Confirm(text, Application.ProductName);
    }

    public static bool Confirm(string text, string caption)
    {
      // Returns true only for Yes; any other result counts as false.
      return Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
    }

    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      return Show(text, string.Empty, caption, buttons, icon);
    }

    public static DialogResult Show(string text, string instructionText, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      return Show(text, instructionText, caption, buttons, icon, MessageBoxDefaultButton.Button1);
    }

    public static DialogResult Show(string text, string instructionText, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
      return Show(GetOwner(), text, instructionText, caption, buttons, icon, defaultButton);
    }

    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
      // Passes null rather than empty instruction text; ShowMessageBox treats the two alike.
      return Show(GetOwner(), text, null, caption, buttons, icon, defaultButton);
    }

    public static DialogResult Show(string text)
    {
      return Show(GetOwner(), text);
    }

    public static DialogResult Show(IWin32Window parent, string text)
    {
      return Show(parent, text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.None);
    }

    public static DialogResult Show(IWin32Window parent, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      return Show(parent, text, caption, buttons, icon, MessageBoxDefaultButton.Button1);
    }

    public static DialogResult Show(IWin32Window parent, string text, string instructionText, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      return Show(parent, text, instructionText, caption, buttons, icon, MessageBoxDefaultButton.Button1);
    }

    public static DialogResult Show(IWin32Window parent, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
      return Show(parent, text, string.Empty, caption, buttons, icon, defaultButton);
    }

    public static DialogResult Show(IWin32Window parent, string text, string instructionText, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
      Control control;
      DialogResult result;

      // Only a Control owner can be checked for cross-thread use; any other IWin32Window owner, or
      // a null owner, is shown on the calling thread.
      control = parent as Control;

      if (control != null && control.InvokeRequired)
      {
        MessageWindowShowCallback method;

        method = Show;
        // Re-enters this same overload on the owner's thread, where InvokeRequired is false, and
        // unboxes the DialogResult it returns.
        result = (DialogResult)control.Invoke(method, parent, text, instructionText, caption, buttons, icon, defaultButton);
      }
      else
      {
        // Before Vista, or for AbortRetryIgnore, the classic message box is used; every other case
        // tries a task dialog first.
        if (!OS.IsVistaOrGreater || buttons == MessageBoxButtons.AbortRetryIgnore)
        {
          result = ShowMessageBox(parent, text, instructionText, caption, buttons, icon, defaultButton);
        }
        else
        {
          result = ShowTaskDialog(parent, text, instructionText, caption, buttons, icon, defaultButton);
        }

        // Keeps the owner reachable until the modal dialog has returned.
        GC.KeepAlive(parent);
      }

      return result;
    }

    public static void Show(Exception ex)
    {
      Show(ex, @"An unhandled exception has occurred in {0}:{1}{1}{2}{1}{1}Would you like to help improve {0} by automatically sending an error report to the developers?");
    }

    public static void Show(Exception ex, MessageBoxIcon icon)
    {
      Show(ex, @"{2}{1}{1}{3}{1}{1}Would you like to help improve {0} by automatically sending an error report to the developers?", icon);
    }

    public static void Show(Exception ex, string format)
    {
      Show(ex, format, MessageBoxIcon.Hand);
    }

    public static void Show(Exception ex, string format, MessageBoxIcon icon)
    {
      DateTime time;

      // The time is captured before the dialog opens, so the report carries the moment Show was
      // called, not when the user answered.
      time = DateTime.UtcNow;

      {
        string message;

        // The dialog shows the innermost exception's message, while the full exception still goes
        // to the report.
        message = ex.GetBaseException().Message;

        // For any exception other than ArgumentException, a message containing a line break is cut
        // to the text ending two characters before its last line-break character.
        if (!(ex is ArgumentException) && message.IndexOfAny(Characters.LineBreaks) != -1)
        {
          message = message.Substring(0, message.LastIndexOfAny(Characters.LineBreaks) - 1);
        }

        TaskDialog dialog = new TaskDialog
        {
          Caption = Application.ProductName,
          Text = string.Format(format, message),
          VerificationText = TranslationProvider.TranslateWithFallback("DiagnosticInfoVerification", "Don't ask again for this session."),
          VerificationChecked = false,
          Icon = TaskDialog.ConvertToTaskDialogIcon(icon)
        };

        dialog.Show();

        // If the checkbox is left clear, the user goes on to the report dialog; ticking it skips
        // the report.
        if (!dialog.VerificationChecked)
        {
          ExceptionManager.ShowSendReportDialog(ex, time, true, string.Empty);
        }
      }
    }

    public static void Show(string text, MessageBoxIcon icon)
    {
      // Goes straight to MessageBox with no owner and no task dialog, unlike the overloads that
      // funnel into the main Show.
      MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, icon);
    }

    public static void Show(string message, string caption, MessageBoxIcon icon)
    {
      Show(message, caption, MessageBoxButtons.OK, icon);
    }

    public static void Warn(string text)
    {
      Warn(text, Application.ProductName);
    }

    public static void Warn(string text, string caption)
    {
      Show(text, caption, MessageBoxIcon.Exclamation);
    }

    private static IWin32Window GetOwner()
    {
      // Returns null when no form of the application is active, and the dialog then has no owner.
      return Form.ActiveForm;
    }

    [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.MessageBox.Show(System.String)")]
    [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
    private static DialogResult ShowMessageBox(IWin32Window parent, string text, string instructionText, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
      // hasInstruction is true when instructionText is null or empty, so the instruction is
      // appended after a blank line only when one is given.
      bool hasInstruction = string.IsNullOrEmpty(instructionText);

      if (!hasInstruction)
      {
        text = text + Environment.NewLine + Environment.NewLine + instructionText;
      }

      return MessageBox.Show(parent, text, caption, buttons, icon, defaultButton);
    }

    private static DialogResult ShowTaskDialog(IWin32Window parent, string text, string instructionText, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
      DialogResult result;

      try
      {
        TaskDialogResult taskDialogResult;

        // Passes instructionText ahead of text, with buttons and icon converted to their task
        // dialog forms.
        taskDialogResult = TaskDialog.Show(parent,
                                           instructionText,
                                           text,
                                           caption,
                                           TaskDialog.ConvertToTaskDialogButtons(buttons),
                                           TaskDialog.ConvertToTaskDialogIcon(icon));

        result = TaskDialog.ConvertToDialogResult(taskDialogResult);
      }
      catch
      {
        // Any failure while showing or converting falls back to the classic message box with the
        // same arguments.
        result = ShowMessageBox(parent, text, instructionText, caption, buttons, icon, defaultButton);
      }

      return result;
    }

    private static void ShowMessage(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      Show(text, Application.ProductName, buttons, icon);
    }

    #endregion
  }
}
