/*
 * Reverse lookup on a dictionary: scans entries in enumeration order and returns the key of the
 * first entry whose value equals the one given, throwing KeyNotFoundException when none does.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace Cyotek
{
  internal static class DictionaryExtensions
  {
    #region  Static Methods

    public static TKey FindKeyByValue<TKey, TValue>(this IDictionary<TKey, TValue> value, TValue key)
    {
      if (value == null)
      {
        throw new ArgumentNullException(nameof(value));
      }

      bool found = false;
      TKey foundKey = default(TKey);

      foreach (KeyValuePair<TKey, TValue> kvp in value)
      {
        // Equals is called on the searched-for value, so it must not be null.
        if (key.Equals(kvp.Value))
        {
          found = true;
          foundKey = kvp.Key;
          break;
        }
      }

      if (!found)
      {
        throw new KeyNotFoundException("A key could not be found with the indicated value");
      }

      return foundKey;
    }

    #endregion
  }
}
