/*
 * A file node that adds its extension and its size. Reading Size refreshes from the base class
 * first whenever the base class flags a refresh.
 */
using System.IO;

namespace Cyotek.CopyTools
{
  public class FileEntry : FileEntryBase
  {
    #region Fields

    private long _size;

    #endregion

    #region Constructors

    public FileEntry() : this((DirectoryEntry)null, null)
    {
    }

    public FileEntry(string name) : this(null, name)
    {
    }

    public FileEntry(DirectoryEntry parent, string name) : base(parent, name)
    {
    }

    #endregion

    #region Properties

    public string Extension => Path.GetExtension(this.Name);

    public long Size
    {
      get
      {
        // The setter bypasses this check, so a value it assigns can be replaced by the next
        // refresh.
        if (this.RefreshRequired)
          this.Refresh();

        return _size;
      }
      set => _size = value;
    }

    #endregion
  }
}
