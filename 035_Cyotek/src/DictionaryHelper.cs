using System.Collections.Generic;

namespace Cyotek
{
  /// <summary>
  /// Dictionary lookups by value.
  /// </summary>
  internal static class DictionaryHelper
  {
    #region Static Methods

    /// <summary>
    /// The key of the first entry holding value, or the default key when there is none.
    /// </summary>
    public static TKey FindKeyForValue<TKey, TValue>(IEnumerable<KeyValuePair<TKey, TValue>> dictionary, TValue value)
    {
      EqualityComparer<TValue> comparer;

      comparer = EqualityComparer<TValue>.Default;

      foreach (KeyValuePair<TKey, TValue> pair in dictionary)
      {
        if (comparer.Equals(pair.Value, value))
        {
          return pair.Key;
        }
      }

      return default(TKey);
    }

    #endregion
  }
}
