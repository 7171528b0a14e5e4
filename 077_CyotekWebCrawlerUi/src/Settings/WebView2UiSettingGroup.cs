/*
 * Builds the WebView2 settings group: a folder picker for the user data folder and a checkbox for
 * auto-clear. Both are filled from the current CrawlerAppSettings, read through the application's
 * settings object.
 */
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.Web.Crawler.Ui.Settings;

using Resources = Cyotek.Web.Crawler.Ui.Properties.Resources;

public class WebView2UiSettingGroup : UiSettingGroup
{

  #region Constructors

  public WebView2UiSettingGroup()
  {
    CrawlerAppSettings settings;

    this.Name = nameof(WebView2UiSettingGroup);

    this.Text = Resources.Settings_WebView2Settings;

    settings = (CrawlerAppSettings)ServiceManager.Current.Application.Settings;

    // Name ties each editor to its CrawlerAppSettings property through nameof.
    this.Settings.Add(new FolderNameUiSetting
    {
      Name = nameof(CrawlerAppSettings.WebView2UserDataFolder),
      Text = Resources.Settings_WebView2UserDataFolder,
      Value = settings.WebView2UserDataFolder
    });

    this.Settings.Add(new BooleanUiSetting
    {
      Name = nameof(CrawlerAppSettings.WebView2AutoClear),
      Text = Resources.Settings_WebView2AutoClear,
      Value = settings.WebView2AutoClear
    });
  }

  #endregion
}
