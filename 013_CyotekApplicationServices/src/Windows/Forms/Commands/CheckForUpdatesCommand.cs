/*
 * Runs an update check on demand, passing on the stored pre-release preference, and records the
 * check time in the application settings. It then reports one of three outcomes in a message
 * window: an available update, with an offer to open its information link; an up-to-date result;
 * or the error text from the check. Any exception raised along the way goes to the exception
 * manager and does not leave the command.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class CheckForUpdatesCommand : Command
  {
    #region  Constructors

    public CheckForUpdatesCommand(IApplication application)
      : base(application, "CheckForUpdatesCommand_Text")
    {
      this.Accelerator = 'u';
    }

    #endregion

    #region  Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      try
      {
        IApplicationSettings settings = this.Application.Settings;
        UpdateCheck update;

        update = new UpdateCheck
                 {
                   CheckForPreReleaseVersions = settings.CheckForPreReleaseVersions
                 };

        update.CheckForUpdates();

        // The timestamp is written before ErrorText is examined, so a check that fails still
        // counts as the last update check.
        settings.LastUpdateCheck = SystemTime.UtcNow;

        // A non-empty ErrorText takes priority, and IsUpdateAvailable is only consulted when no
        // error was reported.
        if (string.IsNullOrEmpty(update.ErrorText))
        {
          if (update.IsUpdateAvailable)
          {
            // The available version is formatted into the prompt. Answering Yes opens the update's
            // information URI, and No simply closes the window.
            if (MessageWindow.Show(string.Format(Properties.Resources.CheckForUpdatesCommand_Available, update.UpdateVersion), Properties.Resources.CheckForUpdatesCommand_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
              ProcessHelpers.OpenUrl(update.InformationUri);
            }
          }
          else
          {
            MessageWindow.Show(Properties.Resources.CheckForUpdatesCommand_Current, Properties.Resources.CheckForUpdatesCommand_Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
          }
        }
        else
        {
          MessageWindow.Show(update.ErrorText, Properties.Resources.CheckForUpdatesCommand_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
      catch (Exception ex)
      {
        ExceptionManager.ProcessUserException(ex, Properties.Resources.CheckForUpdatesCommand_Title, Properties.Resources.CheckForUpdatesCommand_Message);
      }
    }

    #endregion
  }
}
