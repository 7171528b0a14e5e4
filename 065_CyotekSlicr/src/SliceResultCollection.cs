/*
 * Read-only view over a list of slice results; the given list is wrapped, not copied.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Cyotek.Slicr
{
  public class SliceResultCollection : ReadOnlyCollection<SliceResult>
  {
    #region Constructors

    public SliceResultCollection(IList<SliceResult> list)
      : base(list)
    {
    }

    #endregion
  }
}
