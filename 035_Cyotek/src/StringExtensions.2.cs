using System;
using System.Text;

namespace Cyotek
{
  /// <summary>
  /// More string helpers: affixes, matching against several values, separators and builders.
  /// </summary>
  public static partial class StringExtensions
  {
    #region Static Methods

    public static string AppendIfMissing(this string value, char suffix)
    {
      return string.IsNullOrEmpty(value) || value[value.Length - 1] != suffix ? value + suffix : value;
    }

    public static string AppendIfMissing(this string value, string suffix)
    {
      return value != null && value.EndsWith(suffix, StringComparison.Ordinal) ? value : value + suffix;
    }

    public static bool Contains(this string value, char character)
    {
      return value.IndexOf(character) != -1;
    }

    public static bool EndsWith(this string value, char character)
    {
      return !string.IsNullOrEmpty(value) && value[value.Length - 1] == character;
    }

    /// <summary>
    /// Gives <paramref name="singular"/> for a count of one, else <paramref name="plural"/>.
    /// </summary>
    public static string Pluralize(string singular, string plural, int count)
    {
      return count == 1 ? singular : plural;
    }

    public static int CountOf(this StringBuilder value, char character)
    {
      int result;

      result = 0;

      for (int i = 0; i < value.Length; i++)
      {
        if (value[i] == character)
        {
          result++;
        }
      }

      return result;
    }

    /// <summary>
    /// Whether the string equals any of the values, ignoring case.
    /// </summary>
    public static bool MatchesOneOf(this string value, params string[] values)
    {
      return Array.Exists(values, other => value.Matches(other));
    }

    /// <summary>
    /// Turns every directory separator into '/' (Unix) or '\' (the other styles).
    /// </summary>
    public static string NormalizeDirectorySeparators(this string value, LinebreakStyle style)
    {
      return style == LinebreakStyle.Unix ? value?.Replace('\\', '/') : value?.Replace('/', '\\');
    }

    public static string PrependIfMissing(this string value, char prefix)
    {
      return string.IsNullOrEmpty(value) || value[0] != prefix ? prefix + value : value;
    }

    public static string ToLowerCamelCase(this string value)
    {
      return string.IsNullOrEmpty(value) ? value : char.ToLowerInvariant(value[0]) + value.Substring(1);
    }

    /// <summary>
    /// Removes leading and trailing white space from the builder.
    /// </summary>
    public static StringBuilder Trim(this StringBuilder value)
    {
      int end;
      int start;

      end = value.Length;
      start = 0;

      while (end > 0 && char.IsWhiteSpace(value[end - 1]))
      {
        end--;
      }

      while (start < end && char.IsWhiteSpace(value[start]))
      {
        start++;
      }

      value.Length = end;
      value.Remove(0, start);

      return value;
    }

    #endregion
  }
}
