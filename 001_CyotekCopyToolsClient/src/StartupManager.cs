/*
 * Registers or unregisters the program to start at sign-in by writing or removing a value named
 * after Application.ProductName under the current user's Run key, and reports whether that value
 * exists.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Cyotek.CopyTools.Client
{
  /// <summary>
  /// Starts the program with the user's session through the Run key of the current user (missing from the part).
  /// </summary>
  internal static class StartupManager
  {
    #region Constants

    private const string RunKeyName = @"Software\Microsoft\Windows\CurrentVersion\Run";

    #endregion

    #region Static Methods

    public static bool IsRegisteredForStartup()
    {
      using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunKeyName))
      {
        // OpenSubKey returns null when the key is missing, so ?. turns that case into false.
        return key?.GetValue(Application.ProductName) != null;
      }
    }

    public static void UpdateStartupApplicationState(bool enabled)
    {
      try
      {
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKeyName))
        {
          if (enabled)
          {
            // The quotes keep a path with spaces together, and "/autorun" is passed to the program
            // on start.
            key.SetValue(Application.ProductName, "\"" + Application.ExecutablePath + "\" /autorun");
          }
          else
          {
            // With false, DeleteValue does not throw when the value is already gone.
            key.DeleteValue(Application.ProductName, false);
          }
        }
      }
      catch (System.Exception ex) when (ex is System.UnauthorizedAccessException || ex is System.Security.SecurityException || ex is System.IO.IOException)
      {
        // Access, security and I/O failures are rethrown as one Win32Exception carrying the
        // original message.
        throw new Win32Exception(ex.Message);
      }
    }

    #endregion
  }
}
