namespace Cyotek.CopyTools
{
  /// <summary>
  /// Provides a collection for storing <see cref="DirectoryEntry" /> instances.
  /// </summary>
  public class DirectoryEntryCollection : FileEntryCollectionBase<DirectoryEntry>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DirectoryEntryCollection" /> class.
    /// </summary>
    public DirectoryEntryCollection()
    {
    }

    #endregion Constructors
  }
}
