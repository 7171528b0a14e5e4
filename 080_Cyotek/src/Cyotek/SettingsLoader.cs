/*
 * Loads settings of type T from the named JSON file, searching the user settings folder, then the
 * common settings folder, then the application base directory, and returning null when no
 * candidate yields a result.
 */
using System;
using System.IO;
using Cyotek.Text;

namespace Cyotek
{
  internal static class SettingsLoader
  {
    #region Methods

    public static T LoadSettings<T>(string name) where T : class
    {
      T settings;

      settings = TryParse<T>(Path.Combine(ApplicationEnvironment.UserSettingsFolder, name));

      if (settings == null)
      {
        settings = TryParse<T>(Path.Combine(ApplicationEnvironment.CommonSettingsFolder, name));
      }
      if (settings == null)
      {
        settings = TryParse<T>(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name));
      }

      return settings;
    }

    /// <summary>
    /// A missing file gives null, which makes LoadSettings fall through to the next folder.
    /// </summary>
    private static T TryParse<T>(string path) where T : class
    {
      return File.Exists(path)
        ?
            Json.ParseFile<T>(path)
        :
            null;
    }

    #endregion
  }
}
