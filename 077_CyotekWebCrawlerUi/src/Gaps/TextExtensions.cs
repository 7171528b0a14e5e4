using System.Text;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Text helpers of the crawler UI: delimited-value fields and separated lists.
  /// </summary>
  internal static class TextExtensions
  {
    #region Static Methods

    public static void AppendWithSeparator(this StringBuilder builder, string value, string separator = " ")
    {
      if (!string.IsNullOrEmpty(value))
      {
        if (builder.Length != 0)
        {
          builder.Append(separator);
        }

        builder.Append(value);
      }
    }

    /// <summary>
    /// Returns the value as one field of a delimited line: quoted (quotes doubled) when it holds the separator, a quote or a line break.
    /// </summary>
    public static string ToXsvString(this string value, char separator)
    {
      if (string.IsNullOrEmpty(value))
      {
        return string.Empty;
      }

      return value.IndexOf(separator) != -1 || value.IndexOfAny(new[] { '"', '\r', '\n' }) != -1 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
    }

    #endregion
  }
}
