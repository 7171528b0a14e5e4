/*
 * Keyed collection of folders, indexed by each folder's Name, that sets the collection's Owner on
 * every folder as it is inserted.
 */
using System.Collections.ObjectModel;
using Cyotek.Collections;

namespace Cyotek.Web.Crawler
{
  public class FolderCollection : KeyedCollection<string, Folder>
  {
    #region Fields

    private Folder _owner;

    #endregion

    # region Constructors

    public FolderCollection(Folder owner)
    {
      this.Owner = owner;
    }

    #endregion

    #region Properties

    public Folder Owner
    {
      get
      {
        return this._owner;
      }
      set
      {
        this._owner = value;
      }
    }

    #endregion

    # region Protected Methods

    /// <summary>
    /// Names are the keys, so adding a second folder with the same Name throws, as KeyedCollection
    /// does for duplicate keys.
    /// </summary>
    protected override string GetKeyForItem(Folder item) => item.Name;

    protected override void InsertItem(int index, Folder item)
    {
      // Changing Owner later does not update folders that are already stored.
      item.Owner = this.Owner;

      base.InsertItem(index, item);
    }

    #endregion
  }
}
