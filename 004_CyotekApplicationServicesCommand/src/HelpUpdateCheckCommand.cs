/*
 * Runs a manual update check. It reads the pre-release preference from settings, records the check
 * time, and runs UpdateCheck. The result is one of three messages: error text, an available
 * version with an offer to open its information page, or a note that the latest version is
 * installed. Any exception goes to the application's exception dialog.
 */
using System;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Commands
{
  [AutoLoad]
  [Localizable(true)]
  public sealed class HelpUpdateCheckCommand : CommandBase
  {
    #region  Constructors

    public HelpUpdateCheckCommand()
      : base(Constants.CommandHelpUpdateCheck)
    {
      this.Accelerator = 'u';
    }

    #endregion 

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      try
      {
        AppSettings settings;
        UpdateCheck updateCheck;

        settings = this.Application.Settings;

        updateCheck = new UpdateCheck
        {
          CheckForPreReleaseVersions = settings.CheckForPreReleaseVersions
        };

        // The time is recorded before the check runs, so it changes even when the check fails or
        // throws.
        settings.LastUpdateCheck = SystemTime.UtcNow;

        updateCheck.CheckForUpdates();

        // Error text wins over IsUpdateAvailable, so a failed check never offers a download.
        if (!String.IsNullOrEmpty(updateCheck.ErrorText))
        {
          MessageWindow.Show(updateCheck.ErrorText, Constants.OptionUpdateCheckDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        else if (updateCheck.IsUpdateAvailable)
        {
          string message;

          message = String.Format(Constants.MessageUpdateCheckDownload, updateCheck.UpdateVersion);
          if (MessageWindow.Show(message, Constants.OptionUpdateCheckDialogTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
          {
            // The information page opens only when the user answers Yes.
            ProcessHelpers.OpenUrl(updateCheck.InformationUri);
          }
        }
        else
        {
          MessageWindow.Show(Constants.MessageUpdateCheckLatest, Constants.OptionUpdateCheckDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
      }
      catch (Exception ex)
      {
        // The catch covers reading settings and showing messages, not only the network check.
        this.Application.ShowExceptionDialog(ex, Constants.OptionUpdateCheckDialogTitle, Constants.OptionUpdateCheckErrorGeneral);
      }
    }
  }
}
