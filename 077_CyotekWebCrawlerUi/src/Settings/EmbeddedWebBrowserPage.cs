/*
 * Builds a settings page that holds two groups, the embedded browser mode choice followed by the
 * WebView2 options, and takes the page's name and caption from resources.
 */
using Cyotek.Web.Crawler.Ui.Discovery.Commands;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.Web.Crawler.Ui.Settings;

using Resources = Cyotek.Web.Crawler.Ui.Properties.Resources;

public class EmbeddedWebBrowserPage : UiSettingGroupPage
{

  #region Constructors

  public EmbeddedWebBrowserPage()
  {
    this.Name = nameof(EmbeddedWebBrowserPage);

    this.Groups.Add(new EmbeddedWebBrowserUiSettingGroup());

    this.Text = Resources.Settings_EmbeddedBrowsersSettings;

    this.Groups.Add(new WebView2UiSettingGroup());
    this.HelpTopic = DiscoveryHelp.UiAppearanceAppSettingsSitemapTreeviewLocationSettings;
  }

  #endregion
}
