/*
 * Builds the settings group for the sitemap tree view, adding one editor per display option and
 * filling each from the current CrawlerAppSettings. Every editor's Name is the nameof of the
 * property it edits, which keeps it matched to that property's settings key.
 */
using System.Diagnostics.CodeAnalysis;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms.IndirectUi;
namespace Cyotek.Web.Crawler.Ui.Settings;

using Resources = Cyotek.Web.Crawler.Ui.Properties.Resources;

public class SitemapTreeviewSettings : UiSettingGroup
{

  #region Constructors

  public SitemapTreeviewSettings()
  {
    CrawlerAppSettings settings;

    // The direct cast throws InvalidCastException if the registered settings object is some other
    // type.
    settings = (CrawlerAppSettings)ServiceManager.Current.Settings;

    this.Name = nameof(SitemapTreeviewSettings);

    this.Text = Resources.Settings_SitemapTreeviewLocationSettings;

    this.Settings.Add(new BooleanUiSetting
    {
      Name = nameof(CrawlerAppSettings.ShowFolderPaths),
      Text = Resources.Settings_ShowFolderPaths,
      Value = settings.ShowFolderPaths
    });

    // BreakBefore is set on the first editor of each cluster after the first: page names, titles
    // and URIs together, then shell icons, then the two colours, then the child limit.
    this.Settings.Add(new BooleanUiSetting
    {
      Name = nameof(CrawlerAppSettings.ShowPageNames),
      Text = Resources.Settings_ShowPageNames,
      Value = settings.ShowPageNames,
      BreakBefore = true
    });

    this.Settings.Add(new BooleanUiSetting
    {
      Name = nameof(CrawlerAppSettings.ShowPageTitles),
      Text = Resources.Settings_ShowPageTitles,
      Value = settings.ShowPageTitles
    });

    this.Settings.Add(new BooleanUiSetting
    {
      Name = nameof(CrawlerAppSettings.ShowPageUris),
      Text = Resources.Settings_ShowUrls,
      Value = settings.ShowPageUris
    });

    this.Settings.Add(new BooleanUiSetting
    {
      Name = nameof(CrawlerAppSettings.UseShellIcons),
      Text = Resources.Settings_UseShellIcons,
      Value = settings.UseShellIcons,
      BreakBefore = true
    });

    this.Settings.Add(new ColorUiSetting
    {
      Name = nameof(CrawlerAppSettings.NewItemColor),
      Text = Resources.Settings_NewPageItemColor,
      Value = settings.NewItemColor,
      BreakBefore = true
    });

    this.Settings.Add(new ColorUiSetting
    {
      Name = nameof(CrawlerAppSettings.MissingItemColor),
      Text = Resources.Settings_MissingPageItemColor,
      Value = settings.MissingItemColor
    });

    // The editor limits the value to 10 through 1000, and the getter's default of 100 lies inside
    // that range.
    this.Settings.Add(new IntegerUiSetting
    {
      Name = nameof(CrawlerAppSettings.MaximumChildren),
      Text = Resources.Settings_MaximumNumberOfChildNodes,
      Value = settings.MaximumChildren,
      Minimum = 10,
      Maximum = 1000,
      BreakBefore = true
    });
  }

  #endregion
}
