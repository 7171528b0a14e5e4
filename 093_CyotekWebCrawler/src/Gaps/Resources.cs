/*
 * Message and format texts for the crawler's errors, reports and generated output; those with
 * numbered placeholders are meant for String.Format.
 */
namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Text used by the crawler.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string ERR_URI_SCHEME = "Only {0} and {1} addresses can be crawled.";

    /// <summary>
    /// Argument 0 is the base path and argument 1 the relative path, though the message names them
    /// in reverse order.
    /// </summary>
    public const string Exceptions_InvalidRelativePath = "'{1}' is not a valid path relative to '{0}'.";

    public const string Exceptions_InvalidUri = "'{0}' is not a valid address.";

    public const string Exceptions_KeyNotFound = "The value '{0}' was not found.";

    /// <summary>
    /// Takes five arguments, in the order scheme, host, path, query and fragment.
    /// </summary>
    public const string Exceptions_UriCreationFailed = "Unable to create an address from scheme '{0}', host '{1}', path '{2}', query '{3}' and fragment '{4}'.";

    public const string Exceptions_UriEmpty = "An address is required.";

    public const string FileListFileName = "files.txt";

    /// <summary>
    /// Takes the source address, program name, version and date; the leading and trailing spaces
    /// are part of the text.
    /// </summary>
    public const string HTML_PROGRAM_INFO = " Copied from {0} by {1} {2} on {3} ";

    /// <summary>
    /// An assembly-qualified type name, the type and then its assembly, in the form Type.GetType
    /// accepts.
    /// </summary>
    public const string IE10OrLaterBrowserDomProvider = "Cyotek.Web.Crawler.DomProvider.InternetExplorer.InternetExplorerDomProvider, Cyotek.Web.Crawler.DomProvider.InternetExplorer";

    public const string LinkInfo_AddNullUriError = "A link must have an address.";

    public const string SyntaxError_ToString = "Line {0}: {1}";

    public const string UnableToTransformUri = "Unable to transform the address '{0}'.";

    public const string UriListParser_Parse_NotValidUri = "'{0}' is not a valid address.";

    public const string ValueGroupName = "1";

    #endregion

    #region Nested Types

    internal static class Strings
    {
      #region Constants

      public const string Exception_CrawlerCannotBeAbstract = "A document crawler type cannot be abstract.";

      public const string Exception_MustBeCrawlerOfType = "The type must implement IDocumentCrawler.";

      /// <summary>
      /// Takes the item, the space needed and the space available.
      /// </summary>
      public const string Miscellaneous_InsufficientSpaceForDownload = "Not enough disk space to download {0}: {1} needed, {2} available.";

      public const string Miscellaneous_Project_Filename = "File: {0}";

      public const string Miscellaneous_Project_Type = "Type: {0}";

      public const string Miscellaneous_Project_Uri = "Address: {0}";

      #endregion
    }

    #endregion
  }
}
