/*
 * Builds the settings group for choosing the embedded browser mode and fills the radio-button
 * editor from the stored EmbeddedBrowserMode setting. The constructor checks once whether WebView2
 * is installed. That one result decides whether the WebView2 option is enabled and whether a
 * warning label is added.
 */
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Web.Crawler.Ui.Discovery.Commands;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.Web.Crawler.Ui.Settings;

using Resources = Cyotek.Web.Crawler.Ui.Properties.Resources;

public class EmbeddedWebBrowserUiSettingGroup : UiSettingGroup
{

  #region Constructors

  public EmbeddedWebBrowserUiSettingGroup()
  {
    bool webView2Installed;

    this.Name = nameof(EmbeddedWebBrowserUiSettingGroup);

    this.Text = Resources.Settings_EmbeddedBrowserSettings;

    webView2Installed = Embedded.WebView2Install.IsWebView2Installed();

    // Only modes above None are listed. The captured install flag disables the WebView2 option, so
    // without the runtime it is shown but cannot be picked.
    this.Settings.Add(new EnumUiSetting<EmbeddedBrowserMode>
    {
      Name = nameof(CrawlerAppSettings.EmbeddedBrowserMode),
      Value = ((CrawlerAppSettings)ServiceManager.Current.Application.Settings).EmbeddedBrowserMode,
      UseRadioButtons = true,
      Filter = e => e > EmbeddedBrowserMode.None,
      EnabledFilter = e => webView2Installed || e != EmbeddedBrowserMode.WebView2,
      HintText = Resources.Settings_EmbeddedBrowserModeHint,
      HelpTopic = DiscoveryHelp.UiEmbeddedBrowsersAppSettings
    });

    if (!webView2Installed)
    {
      this.Settings.Add(new LabelUiSetting
      {
        Text = Resources.Settings_WebView2Warning,
        CreateLabelDelegate = () => new SimpleLabel
        {
          BorderStyle = BorderStyle.FixedSingle,
          Icon = StockIcon.Warning,
          ForeColor = SystemColors.InfoText,
          BackColor = SystemColors.Info
        }
      });
    }
  }

  #endregion
}
