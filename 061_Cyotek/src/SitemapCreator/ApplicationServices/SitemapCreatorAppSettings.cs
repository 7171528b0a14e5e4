/*
 * Adds the sitemap tool's UI state to the crawler's application settings: logging, panel collapse
 * flags, splitter positions and zoom. Each getter reads through a typed base getter with a
 * fallback default, and each setter writes through SaveSetting. Both take their keys from the
 * resource string table.
 */
using Cyotek.Web.Crawler.Ui.Settings;

namespace Cyotek.SitemapCreator.ApplicationServices
{
  public class SitemapCreatorAppSettings : CrawlerAppSettings
  {
    #region Properties

    public bool EnableLogging
    {
      get => this.GetBoolean(ResourceStrings.GetResourceString(11605), false);
      set => this.SaveSetting(ResourceStrings.GetResourceString(11760), value);
    }

    public bool IsFormsPanelCollapsed
    {
      get => this.GetBoolean(ResourceStrings.GetResourceString(11662), false);
      set => this.SaveSetting(ResourceStrings.GetResourceString(11668), value);
    }

    public bool IsSettingsPanelCollapsed
    {
      get => this.GetBoolean(ResourceStrings.GetResourceString(11706), false);
      set => this.SaveSetting(ResourceStrings.GetResourceString(11331), value);
    }

    public int SettingsPanelSplitterPosition
    {
      // 250 is the default passed to GetInt; the view splitter below passes 200 instead.
      get => this.GetInt(ResourceStrings.GetResourceString(11372), 250);
      set => this.SaveSetting(ResourceStrings.GetResourceString(11274), value);
    }

    public int ViewSplitterPosition
    {
      get => this.GetInt(ResourceStrings.GetResourceString(11304), 200);
      set => this.SaveSetting(ResourceStrings.GetResourceString(11325), value);
    }

    public float ZoomLevel
    {
      // 1.0 is the default passed to GetFloat, so an unset zoom reads as a factor of one.
      get => this.GetFloat(ResourceStrings.GetResourceString(11458), 1.0F);
      set => this.SaveSetting(ResourceStrings.GetResourceString(11484), value);
    }

    #endregion Properties
  }
}
