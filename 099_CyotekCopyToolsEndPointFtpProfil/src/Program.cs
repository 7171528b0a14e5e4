/*
 * Builds the profile manager dialog over a settings file in the user settings folder. It then
 * makes the dialog act as a main window, with a taskbar entry, an icon, minimize and maximize
 * boxes and a centered start.
 */
using System.Windows.Forms;
using System.IO;
using Cyotek.Net.Ftp.Profiles.Ui;

namespace Cyotek.CopyTools.EndPoint.Ftp.ProfileManager
{
  internal static class ProfileManagerDialogFactory
  {

    #region Methods

    public static Form CreateDialog()
    {
      ProfileManagerDialog dialog;
      string path;

      path = Path.Combine(ApplicationEnvironment.UserSettingsFolder, Constants.QuickFtpSettingsFileName);
      // The folder may not exist yet on a first run; OK then saves into it.
      Directory.CreateDirectory(ApplicationEnvironment.UserSettingsFolder);

      dialog = new ProfileManagerDialog(path);
      // The window title comes from the assembly title rather than a fixed string.
      dialog.Text = AssemblyHelpers.GetAssemblyTitle();
      dialog.ShowIcon = true;
      dialog.ShowInTaskbar = true;
      dialog.MinimizeBox = true;
      dialog.MaximizeBox = true;
      dialog.StartPosition = FormStartPosition.CenterScreen;
      dialog.IncludeAboutMenuItem = true;

      return dialog;
    }

    #endregion

  }

}
