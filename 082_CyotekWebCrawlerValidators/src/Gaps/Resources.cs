/*
 * Message templates for project validation results. Several come in pairs, a problem message plus
 * a matching Instructions text, and most take the offending value as {0}.
 */
namespace Cyotek.Web.Crawler.Validators
{
  /// <summary>
  /// Text of the project validators.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string Validation_InvalidCrawlExpression = "'{0}' is not a valid crawl expression.";

    public const string Validation_NoSaveFolder = "A valid save folder is required.";

    public const string Validation_PatternEmpty = "The rule has no pattern.";

    public const string Validation_PatternInvalid = "'{0}' is not a valid pattern.";

    public const string Validation_SaveFolderCreatedInstructions = "The folder will be created.";

    public const string Validation_SaveFolderDoesNotExist = "The save folder '{0}' does not exist.";

    public const string Validation_SaveFolderNotEmpty = "The save folder '{0}' is not empty.";

    public const string Validation_SaveFolderNotEmptyInstructions = "Files in the folder may be overwritten.";

    /// <summary>
    /// Takes three placeholders in order: the folder path, its length, then the limit. Callers must
    /// pass all three or string.Format throws.
    /// </summary>
    public const string Validation_SaveFolderPathTooLongVerbose = "The save folder '{0}' is {1} characters long; it must be shorter than {2}.";

    public const string Validation_SaveFolderPathTooLongVerboseInstructions = "Choose a shorter path than '{0}'.";

    /// <summary>
    /// {0} is the address that was requested and {1} is the address it redirects to.
    /// </summary>
    public const string Validation_UriHasNoRedirect = "'{0}' redirects to '{1}'.";

    public const string Validation_UriHasNoRedirectInstructions = "The website address redirects to another address.";

    #endregion
  }
}
