namespace Cyotek.Net
{
  /// <summary>
  /// Represents information about a folder on a FTP server.
  /// </summary>
  public sealed class FtpDirectoryInfo : FtpFileSystemInfo
  {
    #region Constructors

    /// <summary>
    /// Parameterless constructor leaves Name null and Timestamp at its default.
    /// </summary>
    public FtpDirectoryInfo()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FtpDirectoryInfo"/> class using
    /// the specified FTP directory information.
    /// </summary>
    /// <param name="data">The directory information used to initialize the object.</param>
    public FtpDirectoryInfo(string data)
    {
      FtpParseInfo info;

      info = LegacyParser.Parse(data);

      this.Name = info.Name;
      this.Timestamp = info.Modified;
    }

    #endregion
  }
}
