/*
 * Abstracts an embedded web browser for a Windows Forms host. It creates the browser Control
 * asynchronously and drives navigation, history, reloading and stopping. It reads the current
 * page's HTML and the cookies for a URI. It raises events for navigation start and completion, URI
 * and history changes, and basic authentication requests.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Abstractions.Windows.Forms;

public interface IEmbeddedWebBrowser
{
  #region Events

  event EventHandler BasicAuthenticationRequested;

  event EventHandler HistoryChanged;

  event EventHandler NavigationCompleted;

  event EventHandler<EmbeddedWebBrowserUriEventArgs> NavigationStarting;

  event EventHandler<EmbeddedWebBrowserUriEventArgs> UriChanged;

  #endregion

  #region Properties

  bool CanGoBack { get; }

  bool CanGoForward { get; }

  bool IsBusy { get; }

  Uri Uri { get; }

  #endregion

  #region Methods

  Task<Control> CreateWebBrowserAsync();

  Task<IEnumerable<string>> GetCookiesAsync(string uri);

  Task<string> GetHtmlAsync();

  void GoBack();

  void GoForward();

  void Navigate(Uri uri);

  void Refresh();

  /// <summary>
  /// Takes a Control, the same type CreateWebBrowserAsync returns.
  /// </summary>
  Task ShutdownWebBrowserAsync(Control webBrowser);

  void Stop();

  #endregion
}
