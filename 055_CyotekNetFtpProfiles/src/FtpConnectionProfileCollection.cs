/*
 * Profile list with lookup by Id.
 */
using System;
using System.Collections.Generic;
using Cyotek.Collections;

namespace Cyotek.Net.Ftp.Profiles
{
  public sealed class FtpConnectionProfileCollection : Collection<FtpConnectionProfile>
  {
    #region Public Methods

    /// <summary>
    /// Scans only the profiles themselves, not their bookmarks, and returns the first match in
    /// order, or false with a null value.
    /// </summary>
    public bool TryGetValue(Guid id, out FtpConnectionProfile value)
    {
      bool result;
      IList<FtpConnectionProfile> items;

      result = false;
      value = null;

      items = this.Items;

      for (int i = 0; i < items.Count; i++)
      {
        FtpConnectionProfile item;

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
