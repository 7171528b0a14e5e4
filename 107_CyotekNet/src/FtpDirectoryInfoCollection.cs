/*
 * Keyed list of directory entries looked up by Name, with a lookup that does not throw when the
 * key is missing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Cyotek.Net
{
  public class FtpDirectoryInfoCollection : KeyedCollection<string, FtpDirectoryInfo>
  {
    #region Methods

    /// <summary>
    /// The base lookup dictionary is null while the collection is empty, and this then returns
    /// false. Keys compare ordinally, so names that differ only by case are distinct.
    /// </summary>
    public bool TryGetValue(string name, out FtpDirectoryInfo value)
    {
      IDictionary<string, FtpDirectoryInfo> dictionary;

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
    /// Adding a second entry with an equal Name throws.
    /// </summary>
    protected override string GetKeyForItem(FtpDirectoryInfo item)
    {
      return item.Name;
    }

    #endregion
  }
}
