namespace Cyotek.CopyTools
{
  /// <summary>
  /// Provides advanced generic option for working with <see cref="IFileSystem"/> instances.
  /// </summary>
  public struct FileSystemOptions
  {
    /// <summary>
    /// Both file systems are null and no flags are set; callers have to fill in the defaults
    /// themselves.
    /// </summary>
    public static readonly FileSystemOptions Default = default(FileSystemOptions);
    private IFileSystem _destinationFileSystem;
    private CopyFlags _flags;
    private IFileSystem _sourceFileSystem;

    /// <summary>
    /// Gets or sets the destination file system
    /// </summary>
    public IFileSystem DestinationFileSystem
    {
      get
      {
        return this._destinationFileSystem;
      }
      // This is a struct, so setting a property on a copy leaves the original unchanged.
      set
      {
        this._destinationFileSystem = value;
      }
    }

    /// <summary>
    /// Gets or sets the copy flags
    /// </summary>
    public CopyFlags Flags
    {
      get
      {
        return this._flags;
      }
      set
      {
        this._flags = value;
      }
    }

    /// <summary>
    /// Gets or sets the source file system
    /// </summary>
    public IFileSystem SourceFileSystem
    {
      get
      {
        return this._sourceFileSystem;
      }
      set
      {
        this._sourceFileSystem = value;
      }
    }
  }
}
