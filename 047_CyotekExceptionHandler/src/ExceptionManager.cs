/*
 * Routes exceptions from a WinForms application into the error-reporting dialogs. Attach hooks the
 * UI-thread and AppDomain unhandled-exception events, both of which end in ProcessException. It
 * also queues a background send of locally stored reports, and the exit handler detaches again.
 * ProcessException shows a fatal ExceptionDialog and then restarts or ends the process, while
 * ProcessUserException shows ExceptionDialog2 for a recoverable error and returns. PerformAction
 * and PerformActionAsync wrap a callback so that its failure goes to the user path, except under a
 * debugger.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyotek.ErrorVault.Client.Serialization;

namespace Cyotek.ExceptionHandler
{
  public static class ExceptionManager
  {
    #region Public Methods

    /// <summary>
    /// Attaches the exception handler to capture any unhandled exceptions.
    /// </summary>
    public static void Attach()
    {
      Application.ThreadException += OnThreadException;
      // SetUnhandledExceptionMode must run before the application creates its first window, or
      // WinForms throws; CatchException sends UI-thread exceptions to ThreadException instead of
      // letting them reach the AppDomain handler.
      Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
      AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;
      Application.ApplicationExit += OnApplicationExit;
      // Stored reports are sent on a pool thread so Attach returns at once; any failure there is
      // swallowed in WorkerItem.
      ThreadPool.QueueUserWorkItem(WorkerItem);
    }

    /// <summary>
    /// Detaches the exception handler from receiving any exceptions
    /// </summary>
    public static void Detach()
    {
      Application.ThreadException -= OnThreadException;
      AppDomain.CurrentDomain.UnhandledException -= OnCurrentDomainUnhandledException;
      Application.ApplicationExit -= OnApplicationExit;
    }

    public static void PerformAction(Action callback, string action, string description)
    {
      // With a debugger attached the callback runs unguarded, so the exception breaks into the
      // debugger instead of opening the report dialog.
      if (Debugger.IsAttached)
      {
        callback();
      }
      else
      {
        try
        {
          callback();
        }
        catch (Exception ex)
        {
          ProcessUserException(ex, action, description);
        }
      }
    }

    public static async Task PerformActionAsync(Func<Task> callback, string action, string description)
    {
      if (Debugger.IsAttached)
      {
        await callback();
      }
      else
      {
        try
        {
          // Awaiting inside the try catches both a synchronous throw and a fault of the returned
          // task; once the user dialog closes, the task returned here completes normally.
          await callback();
        }
        catch (Exception ex)
        {
          ProcessUserException(ex, action, description);
        }
      }
    }

    /// <summary>
    /// Processes an exception.
    /// </summary>
    public static void ProcessException(Exception exception)
    {
      ProcessException(exception, false);
    }

    public static void ProcessException(Exception exception, string[] tags)
    {
      ProcessException(exception, false, tags);
    }

    public static void ProcessException(Exception exception, bool stayOpen)
    {
      ProcessException(exception, stayOpen, new string[0]);
    }

    public static void ProcessException(Exception exception, bool stayOpen, string[] tags)
    {
      try
      {
        DialogResult result;

        using (Form exceptionForm = new ExceptionDialog(exception, stayOpen, tags))
        {
          result = exceptionForm.ShowDialog();

          // Worked cases: OK without stayOpen starts a new instance and then exits; OK with
          // stayOpen keeps running; Cancel exits in either mode; any other result exits unless
          // stayOpen is set.
          if (result == DialogResult.OK && !stayOpen)
          {
            Process.Start(Application.ExecutablePath);
          }
        }

        if (!stayOpen || result == DialogResult.Cancel)
        {
          Environment.Exit(1);
        }
      }
      catch (Exception ex)
      {
        // If the dialog itself fails, a message box shows both the original error and the dialog's
        // error, and the process exits with code 1 whatever stayOpen was.
        MessageBox.Show(string.Format(StringResources.GetCachedString(24359), (object)exception.GetBaseException().Message, (object)ex.GetBaseException().Message), StringResources.GetCachedString(21726), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        Environment.Exit(1);
      }
    }

    public static void ProcessUserException(Exception exception, string action, string description)
    {
      ProcessUserException((string)null, exception, action, description);
    }

    public static void ProcessUserException(Exception exception, string action, string description, params object[] args)
    {
      ProcessUserException((string)null, exception, action, description, args);
    }

    public static void ProcessUserException(string defaultComments, Exception exception, string action, string description)
    {
      ProcessUserException(defaultComments, exception, action, description, new string[0]);
    }

    public static void ProcessUserException(string defaultComments, Exception exception, string action, string description, string[] tags)
    {
      try
      {
        using (ExceptionDialog2 exceptionForm = new ExceptionDialog2(exception, action, description, tags))
        {
          exceptionForm.ContactEmail = defaultComments;
          exceptionForm.ShowDialog();
        }
      }
      catch (Exception ex)
      {
        // Unlike the fatal path, a failure to show the user dialog only produces a message box,
        // and the application keeps running.
        MessageBox.Show(string.Format(StringResources.GetCachedString(21716), (object)exception.GetBaseException().Message, (object)ex.GetBaseException().Message), StringResources.GetCachedString(21258), MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    public static void ProcessUserException(string defaultComments, Exception exception, string action, string description, params object[] args)
    {
      // Formatting happens before any try block, so a malformed format string or too few arguments
      // throws FormatException to the caller instead of showing a dialog.
      action = string.Format(action, args);
      description = string.Format(description, args);
      ProcessUserException(defaultComments, exception, action, description);
    }

    /// <summary>
    /// Sends the specified exception to the server.
    /// </summary>
    /// <param name="ex">The exception.</param>
    /// <param name="fatal">Whether the exception is fatal.</param>
    public static EventActionResult SendException(Exception ex, bool fatal)
    {
      return SendException(ex, fatal, new string[0]);
    }

    public static EventActionResult SendException(Exception ex, bool fatal, string[] tags)
    {
      // Name and email come from stored settings and fall back to empty strings when unset.
      string name = ErrorReporter.ReadSetting<string>(StringResources.GetCachedString(21248), string.Empty);
      string email = ErrorReporter.ReadSetting<string>(StringResources.GetCachedString(21305), string.Empty);

      // The exception is wrapped in a one-element array with the current UTC time, and the inverse
      // of fatal is passed, so a fatal exception sends false in that position.
      return ErrorReporter.SubmitPackets(new[] { ex }, DateTime.UtcNow, !fatal, name, email, null, tags);
    }

    /// <summary>
    /// Displays the diagnostics dialog for the specified response.
    /// </summary>
    /// <param name="response">The response.</param>
    public static DialogResult ShowDiagnosticsDialog(EventActionResult response)
    {
      // Casting to object makes this a reference check that ignores any == operator
      // EventActionResult may define.
      if ((object)response == null)
      {
        throw new ArgumentNullException(StringResources.GetCachedString(20563));
      }

      return ErrorReporter.ShowReportDialog(response);
    }

    public static bool ShowSendReportDialog(Exception exception, DateTime exceptionTimestamp, bool userException, string defaultComments)
    {
      return ShowSendReportDialog(new[] { exception }, exceptionTimestamp, userException, defaultComments);
    }

    public static bool ShowSendReportDialog(Exception[] exceptions, DateTime exceptionTimestamp, bool userException, string defaultComments)
    {
      return ShowSendReportDialog(exceptions, exceptionTimestamp, userException, defaultComments, new string[0]);
    }

    public static bool ShowSendReportDialog(Exception[] exceptions, DateTime exceptionTimestamp, bool userException, string defaultComments, string[] tags)
    {
      using (ErrorReportDialog sendReportDialog = new ErrorReportDialog(exceptions, exceptionTimestamp, userException, defaultComments, tags))
      {
        // Only an OK result counts as true; closing the dialog any other way returns false.
        return sendReportDialog.ShowDialog() == DialogResult.OK;
      }
    }

    #endregion

    #region Static Methods

    internal static void OpenHelpLink()
    {
      try
      {
        // A failure to start the process is reported in a message box rather than thrown to the
        // caller.
        Process.Start(StringResources.GetCachedString(20594));
      }
      catch (Exception ex)
      {
        MessageBox.Show(string.Format(StringResources.GetCachedString(20621), (object)ex.Message), StringResources.GetCachedString(20641), MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    /// <summary>
    /// Handles the ApplicationExit event of the Application control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private static void OnApplicationExit(object sender, EventArgs e)
    {
      // Unhooks the handlers as the application exits; the unhandled-exception mode set in Attach
      // is left unchanged.
      Detach();
    }

    /// <summary>
    /// Handles the UnhandledException event of the CurrentDomain control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="UnhandledExceptionEventArgs" /> instance containing the event data.</param>
    private static void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      Exception ex = e.ExceptionObject as Exception;

      // ExceptionObject can be a non-Exception object thrown from other languages; such objects
      // are ignored here.
      if (ex != null)
      {
        ProcessException(ex);
      }
    }

    /// <summary>
    /// Handle a thread exception.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="ThreadExceptionEventArgs"/> instance containing the event data.</param>
    private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
    {
      // Because the mode is CatchException, UI-thread exceptions arrive here and go through the
      // fatal ProcessException path without stayOpen.
      ProcessException(e.Exception);
    }

    private static void WorkerItem(object state)
    {
      try
      {
        // The empty catch stops a failure on the pool thread from becoming an unhandled exception
        // that would end the process.
        ErrorReporter.CreateClient().SendLocalReports();
      }
      catch
      {
        // no need to inform
      }
    }

    #endregion
  }
}
