/*
 * Keyed list of file entries looked up by Name, with a lookup that does not throw when the key is
 * missing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Cyotek.Net
{
  public class FtpFileInfoCollection : KeyedCollection<string, FtpFileInfo>
  {
    #region Methods

    /// <summary>
    /// The base lookup dictionary is null while the collection is empty, and this then returns
    /// false. Keys compare ordinally, so case matters.
    /// </summary>
    public bool TryGetValue(string name, out FtpFileInfo value)
    {
      IDictionary<string, FtpFileInfo> dictionary;

      dictionary = this.Dictionary;

      if (dictionary != null)
      {
        return dictionary.TryGetValue(name, out value);
      }
      else
      {
        value = null;

        return false;
      }
    }

    #endregion

    #region Overridden Methods

    /// <summary>
    /// Adding a second file with an equal Name throws.
    /// </summary>
    protected override string GetKeyForItem(FtpFileInfo item)
    {
      return item.Name;
    }

    #endregion
  }
}
