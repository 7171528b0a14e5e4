namespace Cyotek.Net.Ftp.Profiles
{
  public enum FtpProfileItemType
  {
    /// <summary>
    /// The item type is not set.
    /// </summary>
    None,

    /// <summary>
    /// The item is a folder.
    /// </summary>
    Folder,

    /// <summary>
    /// The item is a profile.
    /// </summary>
    Profile,

    /// <summary>
    /// The item is a bookmark.
    /// </summary>
    Bookmark
  }
}
