namespace Cyotek.Net
{
  public class FtpFileInfo : FtpFileSystemInfo
  {
    #region Fields

    private long _size;

    #endregion

    #region Constructors

    /// <summary>
    /// Parameterless constructor leaves Size at zero and Name null.
    /// </summary>
    public FtpFileInfo()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FtpFileInfo"/> class using
    /// the specified FTP file information.
    /// </summary>
    /// <param name="data">The file information used to initialize the object.</param>
    /// <remarks>The <paramref name="data"/> parameter is parsed and the corresponding properties
    /// initialized.</remarks>
    public FtpFileInfo(string data)
    {
      FtpParseInfo info;

      // Size comes from the parsed listing line along with the name and modified time.
      info = LegacyParser.Parse(data);

      this.Name = info.Name;
      this.Timestamp = info.Modified;
      this.Size = info.Size;
    }
    
    #endregion

    #region Properties

    /// <summary>
    /// Derived from FullPath each time it is read, so it follows later changes to FullPath.
    /// </summary>
    public string Path
    {
      get
      {
        return FtpPath.GetDirectoryName(this.FullPath);
      }
    }

    public long Size
    {
      get
      {
        return _size;
      }
      set
      {
        _size = value;
      }
    }

    #endregion
  }
}
