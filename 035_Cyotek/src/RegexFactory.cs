/*
 * Caches Regex objects in a concurrent dictionary keyed by pattern and options, so the same
 * pattern with different options gets its own instance.
 */
using System;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;

namespace Cyotek
{
  /// <summary>
  /// Hands out regular expressions, building each pattern/options pair once.
  /// </summary>
  public static class RegexFactory
  {
    #region Static Fields

    private static readonly ConcurrentDictionary<Tuple<string, RegexOptions>, Regex> _cache = new ConcurrentDictionary<Tuple<string, RegexOptions>, Regex>();

    #endregion

    #region Static Methods

    public static Regex GetRegex(string pattern)
    {
      return GetRegex(pattern, RegexOptions.None);
    }

    public static Regex GetRegex(string pattern, RegexOptions options)
    {
      return _cache.GetOrAdd(Tuple.Create(pattern, options), key => new Regex(key.Item1, key.Item2));
    }

    public static bool IsValidRegex(string pattern)
    {
      try
      {
        // An invalid pattern makes the Regex constructor throw, so nothing is cached; a valid one
        // stays cached. A null pattern throws ArgumentNullException, which this catch also
        // handles.
        GetRegex(pattern);
        return true;
      }
      catch (ArgumentException)
      {
        return false;
      }
    }

    #endregion
  }
}
