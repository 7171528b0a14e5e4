namespace Cyotek.SitemapCreator.Addins.Preview
{
  /// <summary>
  /// Texts of the preview view (the part's string resources are missing).
  /// </summary>
  internal static class Strings
  {
    #region Constants

    public const string PreviewFailedDetails = "The {0} provider could not create a preview.";

    public const string PreviewFailedMessage = "Preview sitemap";

    public const string PreviewNotSupportedMessage = "The selected provider cannot preview with its current settings.";

    public const string PreviewTitle = "Preview";

    public const string StatusGenerating = "Generating preview...";

    #endregion
  }
}
