/*
 * Folder list with lookup by Id.
 */
using System;
using System.Collections.Generic;
using Cyotek.Collections;

namespace Cyotek.Net.Ftp.Profiles
{
  public sealed class FtpConnectionFolderCollection : Collection<FtpConnectionFolder>
  {
    #region Public Methods

    /// <summary>
    /// Scans only the direct items and returns the first match; subfolders of those items are not
    /// searched, so FtpConnectionProfileManager.Find walks the levels itself.
    /// </summary>
    public bool TryGetValue(Guid id, out FtpConnectionFolder value)
    {
      bool result;
      IList<FtpConnectionFolder> items;

      result = false;
      value = null;

      items = this.Items;

      for (int i = 0; i < items.Count; i++)
      {
        FtpConnectionFolder item;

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

    #endregion
  }
}
