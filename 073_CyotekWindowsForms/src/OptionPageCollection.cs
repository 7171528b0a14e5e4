/*
 * A list of option pages with lookup by name: the indexer returns the first page whose Name is
 * exactly equal (case-sensitive), or null, and Contains is built on it.
 */
using System.Collections.ObjectModel;

namespace Cyotek.Windows.Forms
{
  public class OptionPageCollection : Collection<OptionPage>
  {
    #region Properties

    public OptionPage this[string name]
    {
      get
      {
        for (int i = 0; i < this.Count; i++)
        {
          if (this[i].Name == name)
          {
            return this[i];
          }
        }

        return null;
      }
    }

    #endregion Properties

    #region Methods

    public bool Contains(string name)
    {
      return this[name] != null;
    }

    #endregion Methods
  }
}
