/*
 * Keyed collection of pages, indexed by each page's Name, that sets each page's Parent to the
 * collection's Owner folder when the page is inserted.
 */
using System.Collections.ObjectModel;
using Cyotek.Collections;

namespace Cyotek.Web.Crawler
{
  public class PageCollection : KeyedCollection<string, Page>
  {
    #region Fields

    private Folder _owner;

    #endregion

    # region Constructors

    public PageCollection(Folder owner)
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
    /// A second page with the same Name is a duplicate key, which KeyedCollection rejects.
    /// </summary>
    protected override string GetKeyForItem(Page item) => item.Name;

    protected override void InsertItem(int index, Page item)
    {
      // Changing Owner afterwards does not update pages that are already stored.
      item.Parent = this.Owner;

      base.InsertItem(index, item);
    }

    #endregion
  }
}
