/*
 * Sets up a file dialog's title, filter and default extension, picks the folder it opens in, and
 * shows it modally over the application's main form. When the user clicks OK, the chosen file's
 * folder is saved as the default folder setting, so later calls that have no usable folder start
 * there.
 */
using System;
using System.IO;
using System.Windows.Forms;
using static Cyotek.SettingsKey;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Commands
{
  internal static class Extensions
  {
    #region Public Methods

    public static DialogResult SetFileDialogInformation(this FileDialog dialog, string fileName, string title, string filter, string defaultExt)
    {
      return SetFileDialogInformation(dialog, fileName, title, filter, defaultExt, string.Empty);
    }

    public static DialogResult SetFileDialogInformation(this FileDialog dialog, string fileName, string title, string filter, string defaultExt, string folderName)
    {
      dialog.Title = title;
      dialog.Filter = filter;

      dialog.DefaultExt = defaultExt;

      // Folder priority is: a given folder that exists, then the existing folder of fileName, then
      // the saved default folder setting, and finally the Personal special folder.
      if (string.IsNullOrEmpty(folderName) || !Directory.Exists(folderName))
      {
        if (string.IsNullOrEmpty(fileName) || !Directory.Exists(Path.GetDirectoryName(fileName)))
        {
          folderName = DefaultSettings.GetString(Resources.Resources.DEFAULT_FOLDER_SETTING, Environment.GetFolderPath(Environment.SpecialFolder.Personal));
        }
        else
        {
          folderName = Path.GetDirectoryName(fileName);
        }
      }

      dialog.SetFileName(fileName, folderName);

      DialogResult result = dialog.ShowDialog(ServiceManager.Current.Application.MainForm);

      if (result == DialogResult.OK)
      {
        DefaultSettings.SaveSetting(Resources.Resources.DEFAULT_FOLDER_SETTING, Path.GetDirectoryName(dialog.FileName));
      }

      return result;
    }

    #endregion Public Methods
  }
}
