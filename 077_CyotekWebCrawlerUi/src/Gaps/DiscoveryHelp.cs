/*
 * Holds the help topic keys of two application option pages as constants.
 */
namespace Cyotek.Web.Crawler.Ui.Discovery.Commands
{
  /// <summary>Help topics of the application option pages.</summary>
  internal static class DiscoveryHelp
  {
    #region Constants

    public const string UiAppearanceAppSettingsSitemapTreeviewLocationSettings = "ui-appearance-app-settings-sitemap-treeview-location-settings";

    public const string UiEmbeddedBrowsersAppSettings = "ui-embedded-browsers-app-settings";

    #endregion
  }
}
