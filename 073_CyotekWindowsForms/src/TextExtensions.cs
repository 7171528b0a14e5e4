using System;
using System.Collections.Generic;
using System.Text;

namespace Cyotek.Windows.Forms
{
  internal static class TextExtensions
  {
    #region Methods

    public static bool Contains(this string value, string search, StringComparison comparison)
    {
      return value.IndexOf(search, comparison) != -1;
    }

    public static bool Contains(this string value, char search)
    {
      return value.IndexOf(search) != -1;
    }

    /// <summary>
    /// Splits on the separator, except inside double quotes; the quotes are removed.
    /// </summary>
    public static string[] QuotedSplit(this string value, char separator)
    {
      List<string> parts;
      StringBuilder part;
      bool quoted;

      parts = new List<string>();
      part = new StringBuilder();
      quoted = false;

      foreach (char c in value)
      {
        if (c == '"')
        {
          quoted = !quoted;
        }
        else if (c == separator && !quoted)
        {
          parts.Add(part.ToString());
          part.Length = 0;
        }
        else
        {
          part.Append(c);
        }
      }

      parts.Add(part.ToString());

      return parts.ToArray();
    }

    /// <summary>
    /// Replaces every occurrence of oldValue, ignoring case.
    /// </summary>
    public static string ReplaceEx(this string value, string oldValue, string newValue)
    {
      StringBuilder result;
      int start;
      int index;

      result = new StringBuilder();
      start = 0;

      while ((index = value.IndexOf(oldValue, start, StringComparison.OrdinalIgnoreCase)) != -1)
      {
        result.Append(value, start, index - start).Append(newValue);
        start = index + oldValue.Length;
      }

      return result.Append(value, start, value.Length - start).ToString();
    }

    /// <summary>
    /// Quotes a field of a separated-values file when it holds the separator, a quote or a line
    /// break; quotes inside are doubled.
    /// </summary>
    public static string ToXsvString(this string value, char separator)
    {
      if (value == null)
      {
        return string.Empty;
      }

      return value.IndexOf(separator) != -1 || value.IndexOf('"') != -1 || value.IndexOf('\n') != -1 || value.IndexOf('\r') != -1
        ? "\"" + value.Replace("\"", "\"\"") + "\""
        : value;
    }

    #endregion Methods
  }
}
