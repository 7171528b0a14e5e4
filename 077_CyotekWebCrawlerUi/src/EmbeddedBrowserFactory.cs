/*
 * Creates the embedded web browser for a requested mode. Default or Automatic first resolves to
 * the user's saved mode, and if that is also Default or Automatic, to Internet Explorer. WebView2
 * is configured from user settings. Any mode other than WebView2 or InternetExplorer throws
 * ArgumentOutOfRangeException.
 */
#nullable enable

using System;
using System.IO;
using Cyotek.ApplicationServices;
using Cyotek.Web.Crawler.Abstractions.Windows.Forms;
using Cyotek.Web.Crawler.Embedded;
using Cyotek.Web.Crawler.Ui.Settings;

namespace Cyotek.Web.Crawler.Ui;

internal static class EmbeddedBrowserFactory
{
  #region Methods

  public static IEmbeddedWebBrowser? CreateEmbeddedBrowser(this EmbeddedBrowserMode mode)
  {
    var userSettings = (CrawlerAppSettings)ServiceManager.Current.Settings;

    if (mode == EmbeddedBrowserMode.Default || mode == EmbeddedBrowserMode.Automatic)
    {
      mode = userSettings.EmbeddedBrowserMode;
    }

    if (mode == EmbeddedBrowserMode.Default || mode == EmbeddedBrowserMode.Automatic)
    {
      mode = EmbeddedBrowserMode.InternetExplorer;
    }

    IEmbeddedWebBrowser? result;

    if (mode == EmbeddedBrowserMode.WebView2)
    {
      // With no user data folder configured, WebView2 data goes in a "WebView2" subfolder of the
      // user settings folder.
      var options = new WebView2EmbeddedBrowserOptions
      {
        UserDataFolder = string.IsNullOrEmpty(userSettings.WebView2UserDataFolder) ? Path.Combine(ApplicationEnvironment.UserSettingsFolder, "WebView2") : userSettings.WebView2UserDataFolder,
        AutoClear = userSettings.WebView2AutoClear,
      };
      result = new WebView2EmbeddedBrowser(options);
    }
    else if (mode == EmbeddedBrowserMode.InternetExplorer)
    {
      result = new InternetExplorerEmbeddedBrowser();
    }
    else
    {
      throw new ArgumentOutOfRangeException();
    }

    return result;
  }

  #endregion Methods
}
