/*
 * Builds a relative path from one location to another with Cyotek.IO.Path, then normalizes its
 * separators to Unix or Windows style.
 */
namespace Cyotek.Web.Crawler
{
  internal static class PathHelpers
  {
    #region Public Methods

    public static string GetRelativePathWithStyle(string from, string to, bool useUnixStyle)
    {
      return StringExtensions.NormalizeDirectorySeparators(Cyotek.IO.Path.GetRelativeFileName(from, to),
                                                           useUnixStyle
                                                             ? LinebreakStyle.Unix
                                                             : LinebreakStyle.Windows);
    }

    /// <summary>
    /// Same result as GetRelativePathWithStyle with useUnixStyle set to true.
    /// </summary>
    public static string GetRelativePathWithDefaultStyle(string from, string to)
    {
      return StringExtensions.NormalizeDirectorySeparators(Cyotek.IO.Path.GetRelativeFileName(from, to),
                                                           LinebreakStyle.Unix);
    }

    #endregion
  }
}
