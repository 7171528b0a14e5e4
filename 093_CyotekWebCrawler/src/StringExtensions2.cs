using System.Text;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Provides extension methods for detecting and collapsing whitespace in strings.
  /// </summary>
  internal static class StringExtensions2
  {
    #region Public Methods

    /// <summary>
    /// Returns true as soon as the string contains any whitespace character. A null or empty string
    /// gives false.
    /// </summary>
    public static bool IsBlank(this string value)
    {
      // a null or empty string contains no whitespace
      if (!string.IsNullOrEmpty(value))
      {
        for (int i = 0; i < value.Length; i++)
        {
          if (char.IsWhiteSpace(value[i]))
          {
            // found whitespace
            return true;
          }
        }
      }

      return false;
    }

    public static string CollapseWhitespace(this string value)
    {
      System.Text.StringBuilder builder;

      // value must not be null, as its Length is read straight away.
      builder = Cyotek.StringBuilderCache.Acquire(value.Length);

      for (int i = 0; i < value.Length; i++)
      {
        char c;

        c = value[i];

        if (!char.IsWhiteSpace(c))
        {
          builder.Append(c);
        }
        else
        {
          // Skipping whitespace while the builder is empty drops leading whitespace. Checking the
          // last character turns each run of whitespace, tabs and newlines included, into one
          // space. "  a \t\n b" becomes "a b".
          if (builder.Length > 0 && builder[builder.Length - 1] != ' ')
          {
            builder.Append(' ');
          }
        }
      }

      // remove any trailing space
      builder.Trim();
      return Cyotek.StringBuilderCache.ToStringAndRelease(builder);
    }

    #endregion
  }
}
