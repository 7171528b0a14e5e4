namespace Cyotek.SitemapCreator
{
  /// <summary>
  /// Provider setting names and output texts shared by the sitemap providers.
  /// </summary>
  public static class SitemapCreatorConstants
  {
    #region Constants

    public const string ArgumentAfter = "After";

    public const string ArgumentBefore = "Before";

    public const string ArgumentOutput = "Output";

    public const string GeneratedBy = "Sitemap";

    public const string MimeTypeHtml = "text/html";

    public const string OperatorEmpty = "";

    #endregion
  }
}
