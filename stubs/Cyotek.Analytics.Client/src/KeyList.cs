// Stand-in for the analytics client library (Cyotek.Analytics.Client): a named list of distinct keys
// (features or plug-ins seen in the session).

using System.Collections.Generic;

namespace Cyotek.Analytics.Client
{
  public sealed class KeyList
  {
    #region Fields

    private readonly List<string> keys;

    #endregion

    #region Constructors

    internal KeyList(string name)
    {
      this.Name = name;
      this.keys = new List<string>();
    }

    #endregion

    #region Properties

    public string Name { get; }

    internal IEnumerable<string> Keys
    {
      get { return this.keys; }
    }

    #endregion

    #region Methods

    public void Add(string key)
    {
      if (!this.keys.Contains(key))
      {
        this.keys.Add(key);
      }
    }

    #endregion
  }
}
