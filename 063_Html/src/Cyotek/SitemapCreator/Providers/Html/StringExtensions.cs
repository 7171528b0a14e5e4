using System.Globalization;
using System.Linq;

namespace Cyotek.SitemapCreator.Providers.Html
{
  /// <summary>
  /// Case helpers for folder names shown in the HTML sitemap.
  /// </summary>
  internal static class StringExtensions
  {
    #region Static Methods

    public static bool IsLowercase(this string value)
    {
      return !value.Any(char.IsUpper);
    }

    public static string ToSentanceCase(this string value)
    {
      return string.IsNullOrEmpty(value) ? value : char.ToUpper(value[0], CultureInfo.CurrentCulture) + value.Substring(1);
    }

    #endregion
  }
}
