/*
 * Constant texts for the sitemap add-in: its menu command, status and error messages, post-copy
 * action and the extension's descriptive details.
 */
namespace Cyotek.WebCopy.Extensions.Sitemap
{
  /// <summary>Texts of the sitemap add-in (its string resource is not in the part).</summary>
  internal static class Strings
  {
    #region Constants

    /// <summary>
    /// Shown when the command runs with no crawled links to list.
    /// </summary>
    public const string CreateSitemapCommandNoDataError = "There are no crawled links to create a sitemap from.";

    /// <summary>
    /// The ampersand marks the following letter as the menu access key.
    /// </summary>
    public const string CreateSitemapCommandTitle = "Create &Sitemap";

    public const string CreatingSitemapErrorMessage = "Unable to create the sitemap.";

    public const string CreatingSitemapPostCopyActionDescription = "Opens the sitemap created after the copy.";

    public const string CreatingSitemapPostCopyActionTitle = "Open sitemap";

    public const string CreatingSitemapStatusMessage = "Creating sitemap...";

    public const string ExceptionDialogGenericTitle = "Sitemap";

    public const string SitemapExtensionAuthor = "Cyotek";

    public const string SitemapExtensionAuthorUri = "https://www.cyotek.com";

    public const string SitemapExtensionDescription = "Writes a text sitemap of the copied website after each copy.";

    public const string SitemapExtensionTitle = "Sitemap Extension";

    #endregion
  }
}
