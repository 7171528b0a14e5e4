/*
 * Stores string data in a dictionary whose keys ignore case, so "Name" and "NAME" are one entry;
 * the copying constructor and Clone fill new instances through AddRange.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.Web.Crawler
{
  public class DataCollection : Dictionary<string, string>
  {
    public DataCollection()
      : base(StringComparer.OrdinalIgnoreCase)
    {
    }

    public DataCollection(IEnumerable<KeyValuePair<string, string>> items) : this()
    {
      this.AddRange(items);
    }

    public void AddRange(IEnumerable<KeyValuePair<string, string>> items)
    {
      foreach (KeyValuePair<string, string> pair in items)
      {
        // Add throws on any key already present in any casing, including repeats within items.
        this.Add(pair.Key, pair.Value);
      }
    }

    public DataCollection Clone()
    {
      return new DataCollection(this);
    }
  }
}
