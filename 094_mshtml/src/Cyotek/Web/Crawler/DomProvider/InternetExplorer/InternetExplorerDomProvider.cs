/*
 * Drives a hidden WinForms WebBrowser as the crawler's HTML DOM source. Initalize must run first:
 * it creates the browser, wires its events and hosts it on the supplied form or on a new one.
 * Navigate marks the provider busy, the Navigated and DocumentCompleted handlers refresh that flag
 * from ReadyState, and GetDocument waits on the flag before passing the loaded page to
 * DomConverter. Pop-ups are cancelled, and Dispose detaches and disposes the browser.
 */
using System;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.DomProvider.InternetExplorer
{
  using Form = System.Windows.Forms.Form; // Cyotek.Web.Crawler.Form would be found first

  public sealed class InternetExplorerDomProvider : IHtmlBrowserDomProvider, IDisposable
  {
    #region Fields

    private Form _form;

    private bool _isBusy;

    private WebBrowser _window;

    #endregion

    #region Properties

    public bool IsBusy
    {
      get { return _isBusy; }
    }

    #endregion

    #region Methods

    public void Dispose()
    {
      if (_window != null)
      {
        if (_form != null)
        {
          _form.Controls.Remove(_window);
        }

        _window.Navigated -= WindowOnNavigated;
        _window.DocumentCompleted -= WindowOnDocumentCompleted;
        _window.NewWindow -= WindowOnNewWindow;
        _window.Dispose();
        _window = null;
      }
    }

    public Dom.HtmlDocument GetDocument()
    {
      DateTime start;

      start = DateTime.Now;

      // Pumps the message loop so that browser events can fire, and also polls ReadyState; after
      // 30 seconds it stops waiting and converts whatever has loaded, which may give null.
      while (_isBusy && DateTime.Now - start <= TimeSpan.FromSeconds(30))
      {
        Application.DoEvents();

        UpdateBusyState();
      }

      return new DomConverter().ConvertDocument(_window.Document);
    }

    public void Initalize(object host, WebCrawlerProject settings)
    {
      _window = new WebBrowser
      {
        ScriptErrorsSuppressed = true,
        Dock = DockStyle.Fill,
        Visible = false
      };

      _window.NewWindow += WindowOnNewWindow;
      _window.DocumentCompleted += WindowOnDocumentCompleted;
      _window.Navigated += WindowOnNavigated;

      // A null host yields a new form; a host that is not a Form throws InvalidCastException.
      _form = (Form)host ?? new Form();
      _form.Controls.Add(_window);
    }

    public void Navigate(Uri uri)
    {
      // Set before navigating so that a GetDocument call made straight afterwards waits instead of
      // reading the previous page.
      _isBusy = true;
      _window.Navigate(uri);
    }

    private void UpdateBusyState()
    {
      if (_window != null)
      {
        _isBusy = _window.ReadyState != WebBrowserReadyState.Complete;
      }
      else
      {
        _isBusy = false;
      }
    }

    private void WindowOnDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs webBrowserDocumentCompletedEventArgs)
    {
      UpdateBusyState();
    }

    private void WindowOnNavigated(object sender, WebBrowserNavigatedEventArgs webBrowserNavigatedEventArgs)
    {
      UpdateBusyState();
    }

    private void WindowOnNewWindow(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Cancelling keeps pop-up windows from opening outside the hidden browser.
      e.Cancel = true;
    }

    #endregion
  }
}
