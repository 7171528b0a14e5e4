/*
 * Observable string dictionary of add-in settings that can also be read and written by position,
 * using LINQ ElementAt over entries and keys.
 */
using System.Linq;
using Cyotek.Collections;

namespace Cyotek.Spriter
{
  public class AddinSettings: ObservableDictionary<string, string>
  {
    #region Indexed Properties

    public string this[int index]
    {
      get
      {
        return this.ElementAt(index).Value;
      }
      set
      {
        this[this.Keys.ElementAt(index)] = value;
      }
    }

    #endregion
  }
}
