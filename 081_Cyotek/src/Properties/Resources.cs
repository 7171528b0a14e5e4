/*
 * Fixed text for the command line client, held as compile-time constants. Most are whole messages;
 * a few are format strings or fragments meant to be joined with other text.
 */
namespace Cyotek.WebCopy.CommandLineInterface.Properties
{
  /// <summary>
  /// Text used by the command line client.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    /// <summary>
    /// Composite format with two placeholders; string.Format given fewer than two arguments throws
    /// FormatException.
    /// </summary>
    public const string ErrorCrawlerProtocol = "Only {0} and {1} addresses can be copied.";

    public const string ErrorNoExternalLogin = "Projects that use an external login cannot be copied from the command line.";

    public const string ErrorNoSaveFolder = "The project has no save folder.";

    public const string ErrorNoUri = "The project has no website address.";

    public const string ErrorProjectNotFound = "The project file was not found.";

    public const string ErrorProjectReadOnly = "The file is not a WebCopy project.";

    public const string ErrorSaveFolderNotFound = "The output folder does not exist.";

    /// <summary>
    /// PassMapped starts with a space and PassMessage ends with one, so both join cleanly around
    /// other text without adding separators.
    /// </summary>
    public const string PassMapped = " OK";

    public const string PassMessage = "Remapping ";

    public const string PluginFolderPath = "plugins";

    public const string RootFolderUnwritable = "The output folder cannot be written to.";

    public const string UrlSeperator = " ... ";

    #endregion
  }
}
