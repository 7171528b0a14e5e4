/*
 * Maps form field names to values by forwarding every IDictionary member to an inner Dictionary,
 * and adds copying and flat text rendering. Clone goes through the copy constructor, which adds
 * each pair of the source again. The ToString overloads join each pair as key=value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Cyotek.Web.Crawler
{
  public class FormDataCollection : IDictionary<string, string>
  {
    #region Instance Fields

    /// <summary>
    /// This is a Dictionary, so Add throws ArgumentException for a key that is already present,
    /// while the indexer setter replaces the existing value.
    /// </summary>
    private readonly IDictionary<String, String> _items;

    #endregion

    #region Constructors

    public FormDataCollection()
    {
      _items = new Dictionary<String, String>();
    }

    public FormDataCollection(FormDataCollection items)
      : this()
    {
      // Keys in the source are already unique, so adding its pairs again through Add cannot hit a
      // duplicate key. Strings are immutable, so the copy shares no mutable state with the
      // original.
      using (IEnumerator<KeyValuePair<String, String>> enumerator = items.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          KeyValuePair<String, String> item;

          item = enumerator.Current;
          Add(item.Key, item.Value);
        }
      }
    }

    #endregion

    #region Methods

    public FormDataCollection Clone()
    {
      return new FormDataCollection(this);
    }

    public override String ToString()
    {
      return ToString(Environment.NewLine);
    }

    /// <summary>
    /// The separator is appended after every pair, including the last. For example, {a=1, b=2} with
    /// "&amp;" gives "a=1&amp;b=2&amp;". An empty collection gives an empty string, and pairs
    /// appear in the inner dictionary's enumeration order.
    /// </summary>
    public String ToString(String separator)
    {
      StringBuilder result;

      result = new StringBuilder(1024);

      using (IEnumerator<KeyValuePair<string, string>> enumerator = GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          KeyValuePair<string, string> item;

          item = enumerator.Current;

          result.Append(item.Key);
          result.Append('=');
          // A null value appends nothing, which leaves just "key=".
          result.Append(item.Value);
          result.Append(separator);
        }
      }

      return result.ToString();
    }

    /// <summary>
    /// Produces the same output as the string overload, but takes a single character as the
    /// separator.
    /// </summary>
    public String ToString(Char separator)
    {
      StringBuilder result;

      result = new StringBuilder(1024);

      using (IEnumerator<KeyValuePair<string, string>> enumerator = GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          KeyValuePair<string, string> item;

          item = enumerator.Current;

          result.Append(item.Key);
          result.Append('=');
          result.Append(item.Value);
          result.Append(separator);
        }
      }

      return result.ToString();
    }

    #endregion

    #region IDictionary<string, string> Members

    public string this[string key]
    {
      get { return _items[key]; }
      set { _items[key] = value; }
    }

    public void Add(KeyValuePair<string, string> item)
    {
      _items.Add(item);
    }

    public void Add(string key, string value)
    {
      Add(new KeyValuePair<String, String>(key, value));
    }

    public void Clear()
    {
      _items.Clear();
    }

    public Boolean Contains(KeyValuePair<string, string> item)
    {
      return _items.Contains(item);
    }

    public Boolean ContainsKey(string key)
    {
      return _items.ContainsKey(key);
    }

    public void CopyTo(KeyValuePair<string, string>[] array, Int32 arrayIndex)
    {
      _items.CopyTo(array, arrayIndex);
    }

    public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    public Boolean Remove(KeyValuePair<string, string> item)
    {
      return _items.Remove(item);
    }

    public Boolean Remove(string key)
    {
      return _items.Remove(key);
    }

    public Boolean TryGetValue(string key, out string value)
    {
      return _items.TryGetValue(key, out value);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion

    #region ICollection<string> Members

    public int Count
    {
      get { return _items.Count; }
    }

    /// <summary>
    /// Always false, so callers may add, replace and remove pairs.
    /// </summary>
    public Boolean IsReadOnly
    {
      get { return false; }
    }

    #endregion

    #region IDictionary<string,string> Members

    public ICollection<string> Keys
    {
      get { return _items.Keys; }
    }

    public ICollection<string> Values
    {
      get { return _items.Values; }
    }

    #endregion
  }
}
