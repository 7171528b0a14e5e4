// Stand-in for the analytics client library (Cyotek.Analytics.Client): read access to the metrics a
// context has collected.

using System.Collections.Generic;

namespace Cyotek.Analytics.Client
{
  public interface IMetricsContext
  {
    #region Properties

    IEnumerable<Counter> Counters { get; }

    IEnumerable<KeyValuePair<string, int>> Gauges { get; }

    #endregion

    #region Methods

    bool TryGetCounter(string name, out Counter counter);

    #endregion
  }
}
