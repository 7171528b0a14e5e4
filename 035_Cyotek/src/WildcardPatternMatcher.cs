/*
 * Turns wildcard patterns into anchored regular expressions and caches each compiled Regex by
 * pattern and case mode, so repeated checks reuse it. Every IsMatch overload goes through
 * GetRegex, which builds and stores the Regex while holding a lock on the cache, so concurrent
 * callers don't change the dictionary at the same time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Cyotek
{
  /// <summary>
  /// Matches names against wildcard patterns (* any run of characters, ? one character), ignoring
  /// case as Windows file names do. Compiled patterns are cached until Dispose.
  /// </summary>
  public sealed class WildcardPatternMatcher : IDisposable
  {
    #region Fields

    private readonly Dictionary<string, Regex> _cache;

    private readonly List<string> _patterns;

    #endregion

    #region Constructors

    public WildcardPatternMatcher()
      : this(new List<string>())
    {
    }

    public WildcardPatternMatcher(List<string> patterns)
    {
      // The list is kept by reference, so later changes the caller makes to it also affect
      // IsMatch(value).
      _patterns = patterns;
      _cache = new Dictionary<string, Regex>();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Only empties the cache; the matcher stays usable and compiles patterns again when they are
    /// needed.
    /// </summary>
    public void Dispose()
    {
      lock (_cache)
      {
        _cache.Clear();
      }
    }

    /// <summary>
    /// True when value matches any of the patterns given to the constructor.
    /// </summary>
    public bool IsMatch(string value)
    {
      return this.IsMatch(value, _patterns, true);
    }

    public bool IsMatch(string value, string pattern)
    {
      // This overload always ignores case.
      return this.GetRegex(pattern, true).IsMatch(value);
    }

    public bool IsMatch(string value, IEnumerable<string> patterns, bool ignoreCase)
    {
      foreach (string pattern in patterns)
      {
        if (this.GetRegex(pattern, ignoreCase).IsMatch(value))
        {
          return true;
        }
      }

      // An empty pattern list matches nothing.
      return false;
    }

    private Regex GetRegex(string pattern, bool ignoreCase)
    {
      Regex regex;
      string key;

      // The prefix keeps the case-sensitive and case-insensitive compiled forms of the same
      // pattern apart.
      key = (ignoreCase ? "i:" : "c:") + pattern;

      lock (_cache)
      {
        if (!_cache.TryGetValue(key, out regex))
        {
          StringBuilder expression;

          expression = new StringBuilder("^");

          // as on Windows, "*.*" also matches names without an extension
          if (pattern == "*.*")
          {
            pattern = "*";
          }

          foreach (char c in pattern)
          {
            switch (c)
            {
              case '*':
                expression.Append(".*");
                break;
              case '?':
                expression.Append('.');
                break;
              default:
                // Every other character is escaped as a literal, so "a?c*.txt" becomes
                // ^a.c.*\.txt$.
                expression.Append(Regex.Escape(c.ToString()));
                break;
            }
          }

          expression.Append('$');

          // Singleline lets * and ? match line breaks too.
          regex = new Regex(expression.ToString(), RegexOptions.Singleline | RegexOptions.CultureInvariant | (ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None));
          _cache.Add(key, regex);
        }
      }

      return regex;
    }

    #endregion
  }
}
