/*
 * Holds the bookmarks of one connection profile, binding each inserted bookmark to that profile
 * and finding bookmarks by id with a linear scan.
 */
using System;
using System.Collections.Generic;
using Cyotek.Collections;

namespace Cyotek.Net.Ftp.Profiles
{
  public sealed class BookmarkCollection : Collection<Bookmark>
  {
    private readonly FtpConnectionProfile _owner;

    internal BookmarkCollection(FtpConnectionProfile owner)
    {
      _owner = owner;
    }

    /// <summary>
    /// Returns the first match in list order, or false with value set to null when nothing matches.
    /// </summary>
    public bool TryGetValue(Guid id, out Bookmark value)
    {
      bool result;
      IList<Bookmark> items;

      result = false;
      value = null;

      items = this.Items;

      for (int i = 0; i < items.Count; i++)
      {
        Bookmark item;

        item = items[i];
        if (item.Id == id)
        {
          result = true;
          value = item;
          break;
        }
      }

      return result;
    }

    protected override void InsertItem(int index, Bookmark item)
    {
      if (item != null)
      {
        // Inserting a bookmark rebinds it to the owning profile, replacing any profile it pointed
        // to before; null items are passed through unchanged.
        item.Profile = _owner;
      }

      base.InsertItem(index, item);
    }
  }
}
