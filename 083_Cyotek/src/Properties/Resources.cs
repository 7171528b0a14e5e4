/*
 * Labels and messages for the link checker's console output. Each STATISTICS_ entry takes one
 * count as {0}.
 */
namespace Cyotek.WebCopy.LinkChecker.Properties
{
  /// <summary>
  /// Text used by the link checker.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string CRAWL_COMPLETE = "Check complete.";

    public const string ERROR_NO_URL = "No address was given.";

    public const string GOOD = "OK";

    /// <summary>
    /// Unlike its neighbours, this is a dotted, namespace-style resource name rather than display
    /// text, so it must match the name it is looked up by.
    /// </summary>
    public const string HELPTEXT = "Cyotek.WebCopy.LinkChecker.Resources.Help.txt";

    public const string LABEL_WRITING_RESULTS = "Writing results";

    public const string SKIPPED_DOWNLOADING = "Skipped";

    public const string STATISTICS_TOTAL_DUPLICATES = "Duplicates: {0}";

    public const string STATISTICS_TOTAL_ERRORS = "Errors: {0}";

    public const string STATISTICS_TOTAL_LINKS = "Links: {0}";

    public const string STATISTICS_TOTAL_NOT_FOUND = "Not found: {0}";

    public const string STATISTICS_TOTAL_REDIRECTS = "Redirects: {0}";

    public const string STATISTICS_TOTAL_REQUESTS = "Requests: {0}";

    public const string STATISTICS_TOTAL_SKIPPED = "Skipped: {0}";

    #endregion
  }
}
