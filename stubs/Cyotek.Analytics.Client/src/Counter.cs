// Stand-in for the analytics client library (Cyotek.Analytics.Client): a named counter holding one
// running total per key.

using System.Collections.Generic;
using System.Linq;

namespace Cyotek.Analytics.Client
{
  public sealed class Counter
  {
    #region Fields

    private readonly Dictionary<string, long> items;

    #endregion

    #region Constructors

    internal Counter(string name, Unit unit)
    {
      this.Name = name;
      this.Unit = unit;
      this.items = new Dictionary<string, long>();
    }

    #endregion

    #region Properties

    public string Name { get; }

    public Unit Unit { get; }

    public CounterValue Value
    {
      get { return new CounterValue(this.items.ToArray()); }
    }

    #endregion

    #region Methods

    public void Increment()
    {
      this.Increment(string.Empty, 1);
    }

    public void Increment(string key)
    {
      this.Increment(key, 1);
    }

    public void Increment(string key, long amount)
    {
      long total;

      this.items.TryGetValue(key, out total);

      this.items[key] = total + amount;
    }

    #endregion
  }
}
