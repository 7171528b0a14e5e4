// Stand-in for the analytics client library (Cyotek.Analytics.Client): keeps the counters, gauges and
// key lists of a session, each created on first use by name.

using System.Collections.Generic;

namespace Cyotek.Analytics.Client
{
  public abstract class MetricsContext : IMetricsContext
  {
    #region Fields

    private readonly Dictionary<string, Counter> counters = new Dictionary<string, Counter>();

    private readonly Dictionary<string, int> gauges = new Dictionary<string, int>();

    private readonly Dictionary<string, KeyList> keyLists = new Dictionary<string, KeyList>();

    #endregion

    #region Properties

    public IEnumerable<Counter> Counters
    {
      get { return this.counters.Values; }
    }

    public IEnumerable<KeyValuePair<string, int>> Gauges
    {
      get { return this.gauges; }
    }

    internal IEnumerable<KeyList> KeyLists
    {
      get { return this.keyLists.Values; }
    }

    #endregion

    #region Methods

    public Counter Counter(string name)
    {
      return this.Counter(name, Unit.None);
    }

    public Counter Counter(string name, Unit unit)
    {
      Counter counter;

      if (!this.counters.TryGetValue(name, out counter))
      {
        counter = new Counter(name, unit);
        this.counters.Add(name, counter);
      }

      return counter;
    }

    public void Gauge(string name, int value)
    {
      this.gauges[name] = value;
    }

    public KeyList KeyList(string name)
    {
      KeyList keyList;

      if (!this.keyLists.TryGetValue(name, out keyList))
      {
        keyList = new KeyList(name);
        this.keyLists.Add(name, keyList);
      }

      return keyList;
    }

    public bool TryGetCounter(string name, out Counter counter)
    {
      return this.counters.TryGetValue(name, out counter);
    }

    protected void Clear()
    {
      this.counters.Clear();
      this.gauges.Clear();
      this.keyLists.Clear();
    }

    #endregion
  }
}
