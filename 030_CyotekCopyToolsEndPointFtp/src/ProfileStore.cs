/*
 * Loads the saved FTP profiles from a fixed file in the user settings folder into a new manager.
 * If the file is absent, the manager is returned without loading anything instead of failing.
 */
using System.IO;
using Cyotek.Net.Ftp.Profiles;

namespace Cyotek.CopyTools.EndPoint.Ftp
{
  internal static class ProfileStore
  {
    #region Properties

    public static string ProfileFilePath => Path.Combine(ApplicationEnvironment.UserSettingsFolder, "FtpProfiles.xml");

    #endregion Properties

    #region Methods

    public static FtpConnectionProfileManager LoadProfileManager()
    {
      FtpConnectionProfileManager manager;
      string fileName;

      manager = new FtpConnectionProfileManager();
      fileName = ProfileFilePath;

      if (File.Exists(fileName))
      {
        manager.Load(fileName);
      }

      return manager;
    }

    #endregion Methods
  }
}
