/*
 * Wraps a Windows Forms WebBrowser control behind the crawler's embedded-browser interface. It
 * re-raises the control's navigation, document-completed and history changes as the interface's
 * own events, and reads a URI's cookies through the WinINet InternetGetCookieEx call.
 * CreateWebBrowserAsync must run first: it builds the control, attaches the handlers and hands the
 * control back to the caller. The navigation members and most properties then use that control
 * directly. ShutdownWebBrowserAsync later detaches the handlers, while event subscriptions are
 * kept in delegate fields updated with a compare-and-swap loop.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Embedded
{
  public class InternetExplorerEmbeddedBrowser : Cyotek.Web.Crawler.Abstractions.Windows.Forms.IEmbeddedWebBrowser
  {
    #region  Constants

    /// <summary>
    /// Win32 error code reported by GetLastWin32Error when the supplied cookie buffer is too small;
    /// the call then writes the needed size into its size argument.
    /// </summary>
    private const int ERROR_INSUFFICIENT_BUFFER = 122;

    /// <summary>
    /// Starting capacity of the cookie StringBuilder; cookie strings that do not fit take the
    /// second, resized call in GetCookiesAsync.
    /// </summary>
    private const int INITIAL_COOKIE_BUFFER_SIZE = 10;

    /// <summary>
    /// Cookie data comes back as one string of name=value pairs separated by semicolons.
    /// </summary>
    private static readonly char[] SEMICOLON_SEPARATOR = { ';' };

    #endregion  Constants

    #region  Instance Fields

    /// <summary>
    /// Set by CreateWebBrowserAsync and null before it; only Uri, ShutdownWebBrowserAsync and
    /// WebBrowser_Complete check for null before using it.
    /// </summary>
    private WebBrowser _webBrowser;

    /// <summary>
    /// Backing delegates for the events below; each add or remove swaps in a whole new delegate, so
    /// a raise that reads a field once sees a complete list.
    /// </summary>
    private EventHandler _basicAuthenticationRequested;

    private EventHandler _historyChanged;

    private EventHandler _navigationCompleted;

    private EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> _navigationStarting;

    private EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> _uriChanged;

    #endregion  Instance Fields

    #region  Events

    public event EventHandler BasicAuthenticationRequested
    {
      // Lock-free add: combine the handler with the last-read list, then store it only if the
      // field still holds that list. If another thread subscribed in between, CompareExchange
      // returns the newer list, which differs from spinlockHandler, so the loop combines again
      // with that newer list instead of overwriting it.
      add
      {
        EventHandler spinlockHandler;
        EventHandler tmpLockHandler = _basicAuthenticationRequested;

        do
        {
          EventHandler combinedHandler;
          spinlockHandler = tmpLockHandler;

          combinedHandler = (EventHandler)Delegate.Combine(spinlockHandler, value);
          tmpLockHandler = System.Threading.Interlocked.CompareExchange(ref _basicAuthenticationRequested, combinedHandler, spinlockHandler);
        }
        while (spinlockHandler != tmpLockHandler);
      }

      // Same loop using Delegate.Remove; removing a handler that was never added leaves the list
      // unchanged, so the exchange succeeds on the first pass.
      remove
      {
        EventHandler spinlockHandler;
        EventHandler tmpLockHandler = _basicAuthenticationRequested;

        do
        {
          EventHandler deCombinedHandler;
          spinlockHandler = tmpLockHandler;

          deCombinedHandler = (EventHandler)Delegate.Remove(spinlockHandler, value);
          tmpLockHandler = System.Threading.Interlocked.CompareExchange(ref _basicAuthenticationRequested, deCombinedHandler, spinlockHandler);
        }
        while (spinlockHandler != tmpLockHandler);
      }
    }

    /// <summary>
    /// Same compare-and-swap add and remove pattern as BasicAuthenticationRequested, applied to
    /// _historyChanged.
    /// </summary>
    public event EventHandler HistoryChanged
    {
      add
      {
        EventHandler spinlockHandler;
        EventHandler tmpLockHandler = _historyChanged;

        do
        {
          EventHandler combinedHandler;
          spinlockHandler = tmpLockHandler;

          combinedHandler = (EventHandler)Delegate.Combine(spinlockHandler, value);
          tmpLockHandler = System.Threading.Interlocked.CompareExchange(ref _historyChanged, combinedHandler, spinlockHandler);
        }
        while (spinlockHandler != tmpLockHandler);
      }

      remove
      {
        EventHandler spinlockHandler;
        EventHandler tmpLockHandler = _historyChanged;

        do
        {
          EventHandler deCombinedHandler;
          spinlockHandler = tmpLockHandler;

          deCombinedHandler = (EventHandler)Delegate.Remove(spinlockHandler, value);
          tmpLockHandler = System.Threading.Interlocked.CompareExchange(ref _historyChanged, deCombinedHandler, spinlockHandler);
        }
        while (spinlockHandler != tmpLockHandler);
      }
    }

    /// <summary>
    /// Same compare-and-swap pattern, applied to _navigationCompleted.
    /// </summary>
    public event EventHandler NavigationCompleted
    {
      add
      {
        EventHandler spinlockHandler;
        EventHandler tmpLockHandler = _navigationCompleted;

        do
        {
          EventHandler combinedHandler;
          spinlockHandler = tmpLockHandler;

          combinedHandler = (EventHandler)Delegate.Combine(spinlockHandler, value);
          tmpLockHandler = System.Threading.Interlocked.CompareExchange(ref _navigationCompleted, combinedHandler, spinlockHandler);
        }
        while (spinlockHandler != tmpLockHandler);
      }

      remove
      {
        EventHandler spinlockHandler;
        EventHandler tmpLockHandler = _navigationCompleted;

        do
        {
          EventHandler deCombinedHandler;
          spinlockHandler = tmpLockHandler;

          deCombinedHandler = (EventHandler)Delegate.Remove(spinlockHandler, value);
          tmpLockHandler = System.Threading.Interlocked.CompareExchange(ref _navigationCompleted, deCombinedHandler, spinlockHandler);
        }
        while (spinlockHandler != tmpLockHandler);
      }
    }

    /// <summary>
    /// Same compare-and-swap pattern for the URI-carrying event, applied to _navigationStarting.
    /// </summary>
    public event EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> NavigationStarting
    {
      add
      {
        EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> spinlockHandler;
        EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> tmpLockHandler = _navigationStarting;

        do
        {
          EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> combinedHandler;
          spinlockHandler = tmpLockHandler;

          combinedHandler = (EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs>)Delegate.Combine(spinlockHandler, value);
          tmpLockHandler = System.Threading.Interlocked.CompareExchange(ref _navigationStarting, combinedHandler, spinlockHandler);
        }
        while (spinlockHandler != tmpLockHandler);
      }

      remove
      {
        EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> spinlockHandler;
        EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> tmpLockHandler = _navigationStarting;

        do
        {
          EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> deCombinedHandler;
          spinlockHandler = tmpLockHandler;

          deCombinedHandler = (EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs>)Delegate.Remove(spinlockHandler, value);
          tmpLockHandler = System.Threading.Interlocked.CompareExchange(ref _navigationStarting, deCombinedHandler, spinlockHandler);
        }
        while (spinlockHandler != tmpLockHandler);
      }
    }

    /// <summary>
    /// Same compare-and-swap pattern, applied to _uriChanged.
    /// </summary>
    public event EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> UriChanged
    {
      add
      {
        EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> spinlockHandler;
        EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> tmpLockHandler = _uriChanged;

        do
        {
          EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> combinedHandler;
          spinlockHandler = tmpLockHandler;

          combinedHandler = (EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs>)Delegate.Combine(spinlockHandler, value);
          tmpLockHandler = System.Threading.Interlocked.CompareExchange(ref _uriChanged, combinedHandler, spinlockHandler);
        }
        while (spinlockHandler != tmpLockHandler);
      }

      remove
      {
        EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> spinlockHandler;
        EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> tmpLockHandler = _uriChanged;

        do
        {
          EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs> deCombinedHandler;
          spinlockHandler = tmpLockHandler;

          deCombinedHandler = (EventHandler<Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs>)Delegate.Remove(spinlockHandler, value);
          tmpLockHandler = System.Threading.Interlocked.CompareExchange(ref _uriChanged, deCombinedHandler, spinlockHandler);
        }
        while (spinlockHandler != tmpLockHandler);
      }
    }

    #endregion  Events

    #region  Properties

    /// <summary>
    /// These properties read the control directly and need CreateWebBrowserAsync to have run; Uri
    /// alone returns null while no control exists.
    /// </summary>
    public bool CanGoBack => _webBrowser.CanGoBack;

    public bool CanGoForward => _webBrowser.CanGoForward;

    public bool IsBusy => _webBrowser.IsBusy;

    public Uri Uri => _webBrowser?.Url;

    #endregion  Properties

    #region  Methods

    /// <summary>
    /// Builds the control synchronously and returns an already completed task; calling it again
    /// replaces _webBrowser, and the handlers stay attached to the earlier control.
    /// </summary>
    public Task<Control> CreateWebBrowserAsync()
    {
      _webBrowser = new WebBrowser();

      _webBrowser.Navigating += WebBrowser_Navigating;
      // CanGoBackChanged and CanGoForwardChanged both feed one handler, so a single navigation
      // that changes both raises HistoryChanged twice.
      _webBrowser.CanGoForwardChanged += WebBrowser_HistoryChanged;
      // Keeps script error dialogs from appearing while pages load.
      _webBrowser.ScriptErrorsSuppressed = true;
      // DocumentCompleted and Navigated both lead to WebBrowser_Complete, which raises completion
      // only once ReadyState is Complete.
      _webBrowser.DocumentCompleted += WebBrowser_NavigationCompleted;
      _webBrowser.Navigated += WebBrowser_Navigated;
      _webBrowser.CanGoBackChanged += WebBrowser_HistoryChanged;

      return Task.FromResult<Control>(_webBrowser);
    }

    /// <summary>
    /// Reads cookies in at most two native calls: a small first attempt and, if that fails for lack
    /// of room, one more with the buffer grown to the size it reported. The work is synchronous and
    /// the task is already complete.
    /// </summary>
    public Task<IEnumerable<string>> GetCookiesAsync(string uri)
    {
      uint bufferSize;
      string cookieData;
      bool result;
      System.Text.StringBuilder cookieBuilder;

      // Try to read the cookie with a small buffer
      bufferSize = (uint)INITIAL_COOKIE_BUFFER_SIZE;
      cookieBuilder = new System.Text.StringBuilder((int)bufferSize);
      // The HttpOnly flag asks WinINet to include HttpOnly cookies, which script on the page
      // cannot read.
      result = NativeMethods.InternetGetCookieEx(uri, null, cookieBuilder, ref bufferSize, NativeMethods.CookieFlags.HttpOnly, IntPtr.Zero);

      if (result)
      {
        cookieData = cookieBuilder.ToString();
      }
      else
      {
        // Stays null for any failure other than a too-small buffer, and when the retry also fails;
        // the method then returns an empty list.
        cookieData = null;

        // Enlarge the buffer to hold the cookie
        if (Marshal.GetLastWin32Error() == ERROR_INSUFFICIENT_BUFFER)
        {
          // bufferSize now holds the size the first call asked for; setting Length gives the
          // builder that capacity before the retry.
          cookieBuilder.Length = (int)bufferSize;

          // Read the cookie
          if (NativeMethods.InternetGetCookieEx(uri, null, cookieBuilder, ref bufferSize, NativeMethods.CookieFlags.HttpOnly, IntPtr.Zero))
          {
            cookieData = cookieBuilder.ToString();
          }
        }
      }

      // Splitting on ';' keeps the space after each separator: "a=1; b=2" yields "a=1" and " b=2".
      // Null or empty data gives an empty list, never null.
      return Task.FromResult<IEnumerable<string>>(!string.IsNullOrEmpty(cookieData)
        ? new List<string>(cookieData.Split(SEMICOLON_SEPARATOR)) 
        : new List<string>());
    }

    public Task<string> GetHtmlAsync()
    {
      // Returns the current document's HTML as a completed task.
      return Task.FromResult(_webBrowser.DocumentText);
    }

    public void GoBack()
    {
      _webBrowser.GoBack();
    }

    public void GoForward()
    {
      _webBrowser.GoForward();
    }

    public void Navigate(Uri uri)
    {
      _webBrowser.Navigate(uri);
    }

    public void Refresh()
    {
      _webBrowser.Refresh();
    }

    /// <summary>
    /// Works on the _webBrowser field rather than the control argument, and only detaches handlers;
    /// the control is neither disposed nor cleared. A control that is already disposed is skipped.
    /// </summary>
    public Task ShutdownWebBrowserAsync(Control webBrowser)
    {
      if (_webBrowser != null)
      {
        if (_webBrowser.IsDisposed == false)
        {
          _webBrowser.CanGoBackChanged -= WebBrowser_HistoryChanged;
          _webBrowser.CanGoForwardChanged -= WebBrowser_HistoryChanged;
          _webBrowser.Navigated -= WebBrowser_Navigated;
          _webBrowser.Navigating -= WebBrowser_Navigating;
          _webBrowser.DocumentCompleted -= WebBrowser_NavigationCompleted;
        }
      }

      return Task.CompletedTask;
    }

    public void Stop()
    {
      _webBrowser.Stop();
    }

    /// <summary>
    /// The null-conditional invoke reads the field once, so a concurrent unsubscribe cannot leave a
    /// null delegate being called.
    /// </summary>
    protected virtual void OnBasicAuthenticationRequested(EventArgs e)
    {
      _basicAuthenticationRequested?.Invoke(this, e);
    }

    protected virtual void OnHistoryChanged(EventArgs e)
    {
      _historyChanged?.Invoke(this, e);
    }

    protected virtual void OnNavigationCompleted(EventArgs e)
    {
      _navigationCompleted?.Invoke(this, e);
    }

    protected virtual void OnNavigationStarting(Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs e)
    {
      _navigationStarting?.Invoke(this, e);
    }

    protected virtual void OnUriChanged(Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs e)
    {
      _uriChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Raises UriChanged with the control's current Url and then NavigationCompleted, in that
    /// order, only when ReadyState is Complete. Since both Navigated and DocumentCompleted call it,
    /// the pair is raised each time either fires while the state is Complete.
    /// </summary>
    private void WebBrowser_Complete()
    {
      var readyState = _webBrowser?.ReadyState == WebBrowserReadyState.Complete;
      if (readyState)
      {
        OnUriChanged(new Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs(_webBrowser.Url));
        OnNavigationCompleted(EventArgs.Empty);
      }
    }

    private void WebBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
    {
      WebBrowser_Complete();
    }

    private void WebBrowser_HistoryChanged(object sender, EventArgs e)
    {
      OnHistoryChanged(EventArgs.Empty);
    }

    private void WebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
    {
      // Passes the URL about to load; the control's cancel flag is not exposed through the raised
      // event.
      OnNavigationStarting(new Crawler.Abstractions.Windows.Forms.EmbeddedWebBrowserUriEventArgs(e.Url));
    }

    private void WebBrowser_NavigationCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
    {
      WebBrowser_Complete();
    } 

    #endregion  Methods
  } 
}
