using System;
using System.IO;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>Contains helper methods for working with the Windows Explorer.</summary>
  public static class WindowsExplorer
  {
    #region Public Methods

    /// <overloads>
    ///   <summary>Opens a file or folder in Windows Explorer.</summary>
    /// </overloads>
    /// <summary>Opens the specified file in Windows Explorer.</summary>
    /// <param name="fileName">The full path of file to open.</param>
    /// <exception cref="System.ArgumentException"><paramref name="fileName" /> is a zero-length string, contains only white space, or contains one or more invalid characters.</exception>
    /// <remarks>When the file exists, Windows Explorer will open its parent folder and select the file. When the file does not exist, a warning is displayed and the parent folder is opened instead if it exists.</remarks>
    public static void OpenFileInExplorer(string fileName)
    {
      // Only an existing file gets the /select switch, which opens its parent folder with the file
      // highlighted. The path is quoted so that spaces in it survive as one argument.
      if (File.Exists(fileName))
      {
        ProcessHelpers.StartProcess(string.Format("{0}\\Explorer.exe", Environment.ExpandEnvironmentVariables("%WINDIR%")), string.Format("/select,\"{0}\"", fileName));
      }
      else
      {
        string folder;

        // Path.GetDirectoryName returns null for a root path, and Directory.Exists(null) is false,
        // so in that case only the warning appears.
        folder = Path.GetDirectoryName(fileName);

        // The warning is shown before the fallback, so it appears even when the parent folder then
        // opens.
        MessageWindow.Show(string.Format("'{0}' does not exist.", fileName), MessageBoxIcon.Warning);

        if (Directory.Exists(folder))
        {
          OpenFolderInExplorer(folder);
        }
      }
    }

    /// <summary>Opens the specified folder in Windows Explorer.</summary>
    /// <param name="folderName">The full path of the folder to open.</param>
    public static void OpenFolderInExplorer(string folderName)
    {
      // Each failed check shows its own warning and returns without throwing. Explorer is started
      // only for an existing, valid full path.
      if (string.IsNullOrEmpty(folderName))
      {
        MessageWindow.Show("Invalid folder.", MessageBoxIcon.Warning);
      }
      else if (!Cyotek.IO.Path.IsValidFullPath(folderName))
      {
        MessageWindow.Show(string.Format("'{0}' is not a valid folder.", folderName), MessageBoxIcon.Warning);
      }
      else if (!Directory.Exists(folderName))
      {
        MessageWindow.Show(string.Format("{0} does not exist.", folderName), MessageBoxIcon.Warning);
      }
      else
      {
        ProcessHelpers.StartProcess(string.Format("{0}\\Explorer.exe", Environment.ExpandEnvironmentVariables("%WINDIR%")), string.Format("\"{0}\"", folderName));
      }
    }

    #endregion Public Methods

    #region Overloads

    /// <overloads>
    ///   <summary>Opens a file or folder in Windows Explorer.</summary>
    /// </overloads>
    /// <summary>Opens the specified file or folder in Windows Explorer.</summary>
    /// <param name="fileName">The full path of the file or folder to open.</param>
    public static void OpenObjectInExplorer(string fileName)
    {
      // Existence is checked first because File.GetAttributes throws for a path that does not
      // exist.
      if (!Directory.Exists(fileName) && !File.Exists(fileName))
      {
        MessageWindow.Show(string.Format("'{0}' does not exist.", fileName), MessageBoxIcon.Warning);
      }
      else if ((File.GetAttributes(fileName) & FileAttributes.Directory) != 0)
      {
        // The Directory attribute picks the folder branch. Everything else is treated as a file
        // and gets the /select behaviour.
        OpenFolderInExplorer(fileName);
      }
      else
      {
        OpenFileInExplorer(fileName);
      }
    }

    #endregion Overloads
  }
}
