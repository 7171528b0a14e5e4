// Stand-in for the analytics client library (Cyotek.Analytics.Client): a snapshot of a counter's
// keyed totals.

using System.Collections.Generic;

namespace Cyotek.Analytics.Client
{
  public sealed class CounterValue
  {
    #region Constructors

    internal CounterValue(KeyValuePair<string, long>[] items)
    {
      this.Items = items;
    }

    #endregion

    #region Properties

    public KeyValuePair<string, long>[] Items { get; }

    #endregion
  }
}
