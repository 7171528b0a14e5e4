using System.Drawing;

namespace Cyotek.Net.Ftp.Profiles.Ui.Properties
{
  /// <summary>
  /// The images the profile manager shows in its tree. They are blank placeholders of the size
  /// the tree's image list uses.
  /// </summary>
  internal static class Resources
  {
    #region Properties

    internal static Bitmap Bookmark => new Bitmap(16, 16);

    internal static Bitmap FolderClosed => new Bitmap(16, 16);

    internal static Bitmap FtpServer => new Bitmap(16, 16);

    #endregion
  }
}
