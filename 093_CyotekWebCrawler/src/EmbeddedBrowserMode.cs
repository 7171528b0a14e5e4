/*
 * Selects an embedded browser engine, with Description attributes giving display text; the last
 * six names are aliases sharing the values 0, 1 or 2.
 */
using System.ComponentModel;

namespace Cyotek.Web.Crawler
{
  public enum EmbeddedBrowserMode
  {
    None = 0,

    /// <summary>
    /// Implicitly 1, one past None.
    /// </summary>
    Default,

    [Description("Microsoft Internet Explorer")]
    InternetExplorer = 2,

    [Description("Microsoft Edge WebView2")]
    WebView2 = 3,
    HonorRobots = Default,
    Ignore = None,
    Automatic = Default,
    Integrated = Default,
    InternetExplorerEngine = InternetExplorer,
    Disabled = None
  }
}
