using System;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Provides helper methods for working with standard Windows file and folder dialogs.
  /// </summary>
  public static class FileDialogHelpers
  {
    #region Public Methods

    /// <summary>
    /// Gets the name of a folder.
    /// </summary>
    /// <returns></returns>
    public static string GetFolderName()
    {
      // Empty strings leave the dialog on its own default title and start folder.
      return GetFolderName(string.Empty, string.Empty);
    }

    /// <summary>
    /// Gets the name of a folder.
    /// </summary>
    /// <param name="selectedPath">The selected path.</param>
    /// <returns></returns>
    public static string GetFolderName(string selectedPath)
    {
      return GetFolderName(selectedPath, string.Empty);
    }

    /// <summary>
    /// Gets the name of a folder.
    /// </summary>
    /// <param name="selectedPath">The selected path.</param>
    /// <param name="title">The title.</param>
    /// <returns></returns>
    public static string GetFolderName(string selectedPath, string title)
    {
      string path;

      // The dialog is disposed before returning, so only the chosen path string leaves this
      // method.
      using (OpenFolderDialog dialog = new OpenFolderDialog())
      {
        // A null or empty title keeps the dialog's default title rather than blanking it.
        if (!string.IsNullOrEmpty(title))
        {
          dialog.Title = title;
        }

        dialog.InitialFolder = selectedPath;

        // Cancelling or closing the dialog returns null, never an empty string, so callers should
        // test for null.
        path = dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : null;
      }

      return path;
    }

    /// <summary>
    /// Gets the name of a file to open.
    /// </summary>
    /// <param name="dialogTitle">The dialog title.</param>
    /// <param name="defaultExtension">The default extension.</param>
    /// <param name="filter">The filter.</param>
    /// <returns></returns>
    public static string GetOpenFileName(string dialogTitle, string filter, string defaultExtension)
    {
      return GetOpenFileName(string.Empty, dialogTitle, filter, defaultExtension);
    }

    /// <summary>
    /// Gets the name of a file to open.
    /// </summary>
    /// <param name="defaultFileName">Default name of the file.</param>
    /// <param name="dialogTitle">The dialog title.</param>
    /// <param name="defaultExtension">The default extension.</param>
    /// <param name="filter">The filter.</param>
    /// <returns></returns>
    public static string GetOpenFileName(string defaultFileName, string dialogTitle, string filter, string defaultExtension)
    {
      string[] names;

      // The dialog is handed to GetFileNames, which disposes it; it must not be used after this
      // call.
      names = GetFileNames(new OpenFileDialog(), defaultFileName, dialogTitle, filter, defaultExtension);

      // An empty array means the user cancelled, which becomes null for single-file callers.
      return names.Length == 0 ? null : names[0];
    }

    /// <summary>
    /// Gets the names of one or more files to open.
    /// </summary>
    /// <param name="dialogTitle">The dialog title.</param>
    /// <param name="filter">The filter.</param>
    /// <param name="defaultExtension">The default extension.</param>
    /// <returns></returns>
    public static string[] GetOpenFileNames(string dialogTitle, string filter, string defaultExtension)
    {
      return GetOpenFileNames(string.Empty, dialogTitle, filter, defaultExtension);
    }

    /// <summary>
    /// Gets the names of one or more files to open.
    /// </summary>
    /// <param name="defaultFileName">Default name of the file.</param>
    /// <param name="dialogTitle">The dialog title.</param>
    /// <param name="filter">The filter.</param>
    /// <param name="defaultExtension">The default extension.</param>
    /// <returns></returns>
    public static string[] GetOpenFileNames(string defaultFileName, string dialogTitle, string filter, string defaultExtension)
    {
      string[] result;

      // Multiselect is set before the dialog is shown, so FileNames can hold several entries.
      result = GetFileNames(new OpenFileDialog { Multiselect = true }, defaultFileName, dialogTitle, filter, defaultExtension);

      return result;
    }

    /// <summary>
    /// Gets the name of a file to save.
    /// </summary>
    /// <param name="dialogTitle">The dialog title.</param>
    /// <param name="filter">The filter.</param>
    /// <param name="defaultExtension">The default extension.</param>
    /// <returns></returns>
    public static string GetSaveFileName(string dialogTitle, string filter, string defaultExtension)
    {
      return GetSaveFileName(string.Empty, dialogTitle, filter, defaultExtension);
    }

    /// <summary>
    /// Gets the name of a file to save.
    /// </summary>
    /// <param name="defaultFileName">Default name of the file.</param>
    /// <param name="dialogTitle">The dialog title.</param>
    /// <param name="filter">The filter.</param>
    /// <param name="defaultExtension">The default extension.</param>
    /// <returns></returns>
    public static string GetSaveFileName(string defaultFileName, string dialogTitle, string filter, string defaultExtension)
    {
      string[] names;

      names = GetFileNames(new SaveFileDialog(), defaultFileName, dialogTitle, filter, defaultExtension);

      // As with opening, a cancelled save dialog yields null rather than an empty array.
      return names.Length == 0 ? null : names[0];
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Takes ownership of the dialog and disposes it. Returns an empty array on cancel, never null,
    /// so callers can test Length.
    /// </summary>
    private static string[] GetFileNames(FileDialog dialog, string defaultFileName, string dialogTitle, string filter, string defaultExtension)
    {
      string[] names;
      SettingsKey settings;
      string folder;

      using (dialog)
      {
        dialog.Title = dialogTitle;
        dialog.Filter = filter;
        dialog.DefaultExt = defaultExtension;

        settings = SettingsKey.DefaultSettings;
        // The last folder used is read each time, falling back to the Personal folder. With no
        // settings store the folder is null and SetFileName decides the start location.
        folder = settings != null ? settings.GetString("LastFileDialogFolder", Environment.GetFolderPath(Environment.SpecialFolder.Personal)) : null;

        dialog.SetFileName(defaultFileName, folder);

        if (dialog.ShowDialog() == DialogResult.OK)
        {
          // DefaultSettings is read again after the modal dialog closes, so a store that appeared
          // or vanished meanwhile is used as it is now.
          settings = SettingsKey.DefaultSettings;
          if (settings != null)
          {
            // Only the folder of the first chosen file is stored; with several files they share
            // one folder in the dialog anyway.
            settings.SaveSetting("LastFileDialogFolder", System.IO.Path.GetDirectoryName(dialog.FileName));
          }

          names = dialog.FileNames;
        }
        else
        {
          // A shared empty array avoids a new allocation per cancel; callers must not write into
          // it.
          names = Collections.EmptyArray<string>.Empty;
        }
      }

      return names;
    }

    #endregion Private Methods

  }
}
