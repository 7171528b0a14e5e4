namespace Cyotek.CopyTools.EndPoint.Ftp.ProfileManager
{
  internal static class Constants
  {
    #region Constants

    /// <summary>
    /// The profile file in the user settings folder; the same file the FTP end point (ProfileStore) reads.
    /// </summary>
    public const string QuickFtpSettingsFileName = "FtpProfiles.xml";

    #endregion
  }
}
