/*
 * Read-only view of parsed command line settings for configuring an HTTP client or a crawler
 * project. It only exposes values and neither parses nor validates them.
 */
using Cyotek.Web.Crawler;

namespace Cyotek.WebCopy.CommandLineInterface
{
  /// <summary>
  /// The command line options that configure an HTTP client or a project.
  /// </summary>
  internal interface ICommandLineOptions
  {
    #region Properties

    string CookieJarOutputFile { get; }

    string[] Cookies { get; }

    CrawlMode CrawlMode { get; }

    /// <summary>
    /// The nullable flags have three states, so a consumer can tell an option left unset (null)
    /// from one set to false.
    /// </summary>
    bool? DisableUriRemapping { get; }

    bool? DiscardSessionCookies { get; }

    bool? EmptyOutputFolder { get; }

    string FileName { get; }

    string[] Headers { get; }

    string InputFile { get; }

    int MaxRedirect { get; }

    bool NoDirectories { get; }

    string OutputFileName { get; }

    string ProxyPassword { get; }

    string ProxyServer { get; }

    string ProxyUserName { get; }

    bool? UseHeaderChecking { get; }

    string UserAgent { get; }

    #endregion
  }
}
