namespace Cyotek.CopyTools.EndPoint.Ftp
{
  /// <summary>
  /// Names and fixed values of the FTP end point.
  /// </summary>
  internal static class Constants
  {
    #region Constants

    /// <summary>
    /// The root of an FTP server's folders, used when a connection names no remote directory.
    /// </summary>
    public const string RootDirectory = "/";

    #endregion

    #region Nested Types

    internal static class Ftp
    {
      #region Constants

      public const string Description = "A folder on an FTP server";

      public const string Name = "FTP";

      #endregion
    }

    #endregion
  }
}
