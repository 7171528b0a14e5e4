/*
 * Wraps a WinForms WebView2 control behind the embedded browser interface: it creates the control,
 * re-raises the control's core events as the interface's own events, and reads cookies and page
 * HTML. CreateWebBrowserAsync must run first, and the core event handlers are attached only once
 * initialization completes. ShutdownWebBrowserAsync detaches those handlers and, if AutoClear is
 * set, clears the browsing data. The _busy flag is set when a navigation starts and cleared when
 * it completes, and it backs IsBusy. Basic authentication challenges are deferred and answered
 * later through a dialog posted to the current synchronization context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyotek.Text;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace Cyotek.Web.Crawler.Embedded
{
  public class WebView2EmbeddedBrowser : Abstractions.Windows.Forms.IEmbeddedWebBrowser
  {
    private readonly WebView2EmbeddedBrowserOptions _options;

    /// <summary>
    /// Set by NavigationStarting and cleared by NavigationCompleted, so it is true only between
    /// those two events.
    /// </summary>
    private bool _busy;

    private WebView2 _browser;

    public event EventHandler BasicAuthenticationRequested;

    public event EventHandler HistoryChanged;

    public event EventHandler NavigationCompleted;

    public event EventHandler<Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> NavigationStarting;

    public event EventHandler<Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> UriChanged;

    public bool CanGoBack => _browser.CanGoBack;

    public bool CanGoForward => _browser.CanGoForward;

    public bool IsBusy => _busy;

    public Uri Uri => _browser?.Source;

    public WebView2EmbeddedBrowser(WebView2EmbeddedBrowserOptions options)
    {
      _options = options;
    }

    public async Task<Control> CreateWebBrowserAsync()
    {
      _browser = new WebView2();
      _browser.CoreWebView2InitializationCompleted += Browser_CoreWebView2InitializationCompleted;

      // Sets the user data folder on the shared cached environment before initializing, so the
      // folder from these options is in effect for this control.
      CachedWebViewEnvironment.Current.EnvironmentFolderName = _options.UserDataFolder;

      await CachedWebViewEnvironment.Current.InitializeWebViewEnvironment(_browser, null);

      return _browser;
    }

    public async Task<IEnumerable<string>> GetCookiesAsync(string uri)
    {
      List<string> results;
      StringBuilder buffer;

      buffer = new StringBuilder(1024);
      results = new List<string>();

      // Each cookie becomes one header-style string, for example a cookie named id with value 42,
      // domain example.com, path / and HttpOnly gives "id=42; Domain=example.com; Path=/;
      // HttpOnly".
      foreach (CoreWebView2Cookie cookie in await _browser.CoreWebView2.CookieManager.GetCookiesAsync(uri))
      {
        AppendCookie(buffer, cookie);
        results.Add(buffer.ToString());

        buffer.Length = 0;
      }

      return results;
    }

    // http://www.faqs.org/rfcs/rfc2965.html
    internal void AppendCookie(StringBuilder buffer, CoreWebView2Cookie cookie)
    {
      // Writes name=value, then each attribute that is present, each preceded by "; ". It appends
      // to the caller's buffer without clearing it first.
      buffer.Append(cookie.Name);
      buffer.Append('=');
      buffer.Append(cookie.Value);

      if (!string.IsNullOrEmpty(cookie.Domain))
      {
        buffer.Append(';').Append(' ');
        buffer.Append("Domain=");
        buffer.Append(cookie.Domain);
      }

      if (!string.IsNullOrEmpty(cookie.Path))
      {
        buffer.Append(';').Append(' ');
        buffer.Append("Path=");
        buffer.Append(cookie.Path);
      }

      if (cookie.IsHttpOnly)
      {
        buffer.Append(';').Append(' ');
        buffer.Append("HttpOnly");
      }

      if (cookie.IsSecure)
      {
        buffer.Append(';').Append(' ');
        buffer.Append("Secure");
      }

      // Session cookies, and cookies whose Expires is DateTime.MinValue, get no expires attribute.
      // Other cookies are converted to UTC and written in the invariant "ddd, dd-MMM-yyyy HH:mm:ss
      // GMT" form.
      if (!cookie.IsSession && cookie.Expires != DateTime.MinValue)
      {
        buffer.Append(';').Append(' ');
        buffer.Append("expires=");
        buffer.Append(cookie.Expires.ToUniversalTime().ToString("ddd, dd-MMM-yyyy HH:mm:ss 'GMT'", CultureInfo.InvariantCulture));
      }

      // Only the three listed kinds write a SameSite attribute, and any other value writes
      // nothing. The inner switch picks the text for the attribute.
      switch (cookie.SameSite)
      {
        case CoreWebView2CookieSameSiteKind.None:
        case CoreWebView2CookieSameSiteKind.Lax:
        case CoreWebView2CookieSameSiteKind.Strict:
          buffer.Append(';').Append(' ');
          buffer.Append("SameSite=");

          switch (cookie.SameSite)
          {
            case CoreWebView2CookieSameSiteKind.Strict:
              buffer.Append("Strict");
              break;
            case CoreWebView2CookieSameSiteKind.Lax:
              buffer.Append("Lax");
              break;
            case CoreWebView2CookieSameSiteKind.None:
              buffer.Append("None");
              break;
          }
          break;
      }
    }

    /// <summary>
    /// ExecuteScriptAsync returns the script result encoded as JSON, so the HTML arrives as a
    /// quoted, escaped string and Json.Parse turns it back into plain markup.
    /// </summary>
    public async Task<string> GetHtmlAsync() => Json.Parse<string>(await _browser.CoreWebView2.ExecuteScriptAsync("document.documentElement.outerHTML;"), JsonOptions.None);

    public void GoBack() => _browser.GoBack();

    public void GoForward() => _browser.GoForward();

    /// <summary>
    /// Setting Source starts the navigation. IsBusy becomes true only when NavigationStarting fires
    /// afterwards.
    /// </summary>
    public void Navigate(Uri uri) => _browser.Source = uri;

    public void Refresh() => _browser.Reload();

    public async Task ShutdownWebBrowserAsync(Control webBrowser)
    {
      // Does nothing when the control is null or already disposed. Otherwise it removes the five
      // handlers added in Browser_CoreWebView2InitializationCompleted before any data is cleared.
      if (_browser != null && !_browser.IsDisposed)
      {
        _browser.CoreWebView2.SourceChanged -= Browser_CoreWebView2SourceChanged;
        _browser.CoreWebView2.HistoryChanged -= Browser_CoreWebView2HistoryChanged;
        _browser.CoreWebView2.NavigationCompleted -= Browser_CoreWebView2NavigationCompleted;
        _browser.CoreWebView2.NavigationStarting -= Browser_CoreWebView2NavigationStarting;
        _browser.CoreWebView2.BasicAuthenticationRequested -= Browser_CoreWebView2BasicAuthenticationRequested;

        if (_options.AutoClear)
        {
          await _browser.CoreWebView2.Profile.ClearBrowsingDataAsync();
        }
      }
    }

    public void Stop() => _browser.Stop();

    protected virtual void OnBasicAuthenticationRequested(EventArgs e)
    {
      BasicAuthenticationRequested?.Invoke(this, e);
    }

    protected virtual void OnHistoryChanged(EventArgs e)
    {
      HistoryChanged?.Invoke(this, e);
    }

    protected virtual void OnNavigationCompleted(EventArgs e)
    {
      NavigationCompleted?.Invoke(this, e);
    }

    protected virtual void OnNavigationStarting(Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs e)
    {
      NavigationStarting?.Invoke(this, e);
    }

    protected virtual void OnUriChanged(Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs e)
    {
      UriChanged?.Invoke(this, e);
    }

    private void Browser_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
    {
      // The handlers are attached here because CoreWebView2 is only available once initialization
      // has completed.
      _browser.CoreWebView2.SourceChanged += Browser_CoreWebView2SourceChanged;
      _browser.CoreWebView2.NavigationStarting += Browser_CoreWebView2NavigationStarting;
      _browser.CoreWebView2.NavigationCompleted += Browser_CoreWebView2NavigationCompleted;
      _browser.CoreWebView2.BasicAuthenticationRequested += Browser_CoreWebView2BasicAuthenticationRequested;
      _browser.CoreWebView2.HistoryChanged += Browser_CoreWebView2HistoryChanged;
    }

    private void Browser_CoreWebView2BasicAuthenticationRequested(object sender, CoreWebView2BasicAuthenticationRequestedEventArgs e)
    {
      CoreWebView2Deferral deferral;

      // The deferral keeps WebView2 waiting for an answer until it is disposed, so this handler
      // can return before the dialog is shown.
      deferral = e.GetDeferral();

      // Posting to the current synchronization context runs the dialog after this handler has
      // returned, on the context that raised the event.
      SynchronizationContext.Current.Post(_ =>
      {
        // When this using block ends, the deferral is disposed and the request completes with
        // whatever Response or Cancel was set inside it.
        using (deferral)
        {
          string scheme;
          string realm;
          // Splits the challenge header into a scheme and a realm, which the dialog shows to the
          // user.
          WebCrawler.ParseAuthenticationHeader(e.Challenge, out scheme, out realm);
          AuthenticationEventArgs args = new AuthenticationEventArgs(UriHelpers.SafeCreateHttpsUri(e.Uri), scheme, realm);

          using (AuthenticationDialog dialog = new AuthenticationDialog(args))
          {
            // On OK, the entered credentials are copied into the response. Any other dialog result
            // cancels the request.
            if (dialog.ShowDialog(_browser.FindForm()) == DialogResult.OK)
            {
              e.Response.UserName = args.Credentials.UserName;
              e.Response.Password = args.Credentials.Password;
            }
            else
            {
              e.Cancel = true;
            }
          }
        }
      }, null);
    }

    private void Browser_CoreWebView2HistoryChanged(object sender, object e)
    {
      OnHistoryChanged(EventArgs.Empty);
    }

    private void Browser_CoreWebView2NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
    {
      // The flag is cleared before the event is raised so that subscribers already see IsBusy as
      // false.
      _busy = false;
      OnNavigationCompleted(EventArgs.Empty);
    }

    private void Browser_CoreWebView2NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
    {
      // The flag is set before the event is raised, and the string URI from the arguments is
      // turned into a Uri for subscribers.
      _busy = true;
      OnNavigationStarting(new Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs(new Uri(e.Uri)));
    }

    private void Browser_CoreWebView2SourceChanged(object sender, CoreWebView2SourceChangedEventArgs e)
    {
      // Reports the control's current Source rather than a value taken from the event arguments.
      OnUriChanged(new Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs(_browser.Source));
    }
  }
}
