/*
 * Hosts a WebBrowser control in a window host form, above which sits a command tool strip with
 * back, forward, refresh and stop commands and an editable address combo. Attach casts the
 * attached window to WebBrowserDocument and INavigator, builds the tool strip, creates the browser
 * and hooks its events. Most of those events are passed straight on to the navigator. Typed
 * addresses get http added when they have no scheme and are refused unless they are http or https.
 * Completion is reported through a 50 ms timer that polls IsBusy after Navigated and tells the
 * navigator once the browser is no longer busy.
 */
namespace Cyotek.ApplicationServices.Windows.Forms
{
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;
  using Cyotek.ApplicationServices.Windows.Forms.Commands;
  using Cyotek.ApplicationServices.Windows.Forms.Properties;
  using Cyotek.Windows.Forms;

  /// <summary>
  /// Provides a base window which implements an MDI host Web browser document.
  /// </summary>
  /// <remarks>
  /// <note type="inherit">
  /// If you are inheriting from this class, you should ensure you call <see cref="WindowHostForm.Attach"/> and <see cref="WindowHostForm.Dispose"/> to ensure the window behaves as expected.
  /// </note>
  /// </remarks>
  public class WebBrowserDocumentHost : WindowHostForm
  {
    #region Fields

    /// <summary>
    /// Created by InitializeNavigationMenu during Attach, so it is null until then; the navigation
    /// handlers write to it.
    /// </summary>
    private IComboBoxCommandBarItem _addressCombo;

    /// <summary>
    /// The attached window seen as a navigator; browser events are forwarded to it, and the history
    /// handlers also need it to implement IHistoryNavigator or their cast throws.
    /// </summary>
    private INavigator _navigator;

    private System.Windows.Forms.WebBrowser _webBrowser;

    #endregion

    #region Constructors

    public WebBrowserDocumentHost()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the object representing the navigation bar
    /// </summary>
    [Browsable(false)]
    public System.Windows.Forms.Control NavigationBar => _navigationMenu;

    /// <summary>
    /// Gets the WebBrowser control.
    /// </summary>
    [Browsable(false)]
    public System.Windows.Forms.WebBrowser WebBrowser => _webBrowser;

    #endregion

    #region Methods

    /// <summary>
    /// Attaches the Web browser to the host and perform any initialization required by the host form.
    /// </summary>
    /// <param name="window">The window being attached to this host.</param>
    protected override void Attach(IWindowComponent window)
    {
      WebBrowserDocument document;
      System.Windows.Forms.WebBrowser webBrowser;

      base.Attach(window);

      // Both casts throw InvalidCastException unless the window is a WebBrowserDocument that also
      // implements INavigator.
      document = (WebBrowserDocument)window;
      _navigator = (INavigator)window;
      this.InitializeNavigationMenu();
      webBrowser = this.CreateWebBrowser();

      // Stored before any handler is hooked, because every handler reads _webBrowser rather than
      // its sender.
      _webBrowser = webBrowser;

      webBrowser.Navigating += this.WebBrowserNavigatingHandler;
      webBrowser.Navigated += this.WebBrowserNavigatedHandler;
      webBrowser.DocumentTitleChanged += this.WebBrowserDocumentTitleChangedHandler;
      webBrowser.StatusTextChanged += this.WebBrowserStatusTextChangedHandler;
      webBrowser.CanGoBackChanged += this.WebBrowserCanGoBackChangedHandler;
      webBrowser.CanGoForwardChanged += this.WebBrowserCanGoForwardChangedHandler;
      this.NavigationBar.Visible = document.ShowNavigationBar;
      this.Controls.Add(webBrowser);
      // Docking lays out controls from the back of the z-order forward, so bringing the
      // Fill-docked browser to the front lets it take only the space the navigation bar leaves.
      webBrowser.BringToFront();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing"><c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        System.Windows.Forms.WebBrowser webBrowser;

        webBrowser = _webBrowser;

        if (webBrowser != null)
        {
          // Removed and unhooked so the browser keeps no references to this host's handlers;
          // _webBrowser is nulled only after this, and the null check makes a second Dispose skip
          // it.
          this.Controls.Remove(webBrowser);
          webBrowser.Navigating -= this.WebBrowserNavigatingHandler;
          webBrowser.Navigated -= this.WebBrowserNavigatedHandler;
          webBrowser.DocumentTitleChanged -= this.WebBrowserDocumentTitleChangedHandler;
          webBrowser.StatusTextChanged -= this.WebBrowserStatusTextChangedHandler;
          webBrowser.CanGoBackChanged -= this.WebBrowserCanGoBackChangedHandler;
          webBrowser.CanGoForwardChanged -= this.WebBrowserCanGoForwardChangedHandler;
          _webBrowser = null;
        }

        if (_components is null)
        {
        }
        else
        {
          // The timer was created with this container, so disposing it also disposes the timer.
          _components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    private void InitializeNavigationMenu()
    {
      _navigationMenu.Application = this.Application;

      _navigationMenu.Items.Add<NavigateBackDocumentCommand>();
      _navigationMenu.Items.Add<NavigateForwardDocumentCommand>();
      _navigationMenu.Items.Add<NavigateRefreshDocumentCommand>();
      _navigationMenu.Items.Add<NavigateStopDocumentCommand>();
      _navigationMenu.Items.AddSeparator();

      // Spring lets the combo stretch over the strip's remaining width, and Editable allows typed
      // addresses, which the key press handler processes.
      _addressCombo = (IComboBoxCommandBarItem)_navigationMenu.Items.Add(CommandBarItemType.ComboBox);
      _addressCombo.SelectedIndexChanged += this.AddressComboSelectedIndexChanged;
      ((IFocusableCommandBarItem)_addressCombo).KeyPress += this.AddressComboKeyPressHandler;
      ((ISizableCommandBarItem)_addressCombo).Spring = true;
      _addressCombo.Editable = true;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Creates the WebBrowser control used for browsing.
    /// </summary>
    /// <returns>A WebBrowser control.</returns>
    private System.Windows.Forms.WebBrowser CreateWebBrowser()
    {
      System.Windows.Forms.WebBrowser webBrowser;

      webBrowser = new System.Windows.Forms.WebBrowser();
      webBrowser.Dock = DockStyle.Fill;
      webBrowser.TabIndex = 0;
      webBrowser.IsWebBrowserContextMenuEnabled = ((WebBrowserDocument)this.Window).ShowContextMenu;
      // The document setting decides whether the browser's own context menu appears; its keyboard
      // shortcuts are always turned off.
      webBrowser.WebBrowserShortcutsEnabled = false;

      return webBrowser;
    }

    #endregion

    #region Event handlers

    private void AddressComboKeyPressHandler(object sender, Cyotek.ApplicationServices.KeyPressEventArgs e)
    {
      if (e.KeyChar == '\r')
      {
        try
        {
          string text;

          e.Handled = true;
          text = _addressCombo.Text;

          if (string.IsNullOrEmpty(text))
          {
          }
          else
          {
            Uri uri;

            if (!text.Contains(Uri.SchemeDelimiter))
            {
              text = Uri.UriSchemeHttp + Uri.SchemeDelimiter + text;
            }

            uri = new Uri(text);

            if (!uri.Scheme.MatchesOneOf(Uri.UriSchemeHttp, Uri.UriSchemeHttps))
            {
              throw new ArgumentException(Resources.SchemeMustBeHttpOrHttps);
            }

            _webBrowser.Navigate(uri);
          }
        }
        catch (Exception ex)
        {
          MessageWindow.Show(ex);
        }
      }
    }

    private void AddressComboSelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        // -1 means nothing is selected; the item's string must be an absolute URI, otherwise the
        // Uri constructor throws and the error is shown.
        if (_addressCombo.SelectedIndex != -1)
        {
          _webBrowser.Navigate(new Uri(_addressCombo.SelectedItem.ToString()));
        }
      }
      catch (Exception ex)
      {
        MessageWindow.Show(ex);
      }
    }

    private void WebBrowserCanGoBackChangedHandler(object sender, EventArgs e)
    {
      ((IHistoryNavigator)_navigator).NotifyCanGoBackChanged(e);
    }

    private void WebBrowserCanGoForwardChangedHandler(object sender, EventArgs e)
    {
      ((IHistoryNavigator)_navigator).NotifyCanGoForwardChanged(e);
    }

    private void WebBrowserDocumentTitleChangedHandler(object sender, EventArgs e)
    {
      _navigator.NotifyDocumentTitleChanged(e);
    }

    private void WebBrowserNavigatedHandler(object sender, WebBrowserNavigatedEventArgs e)
    {
      // While the browser is still busy after Navigated, the timer is restarted so that
      // TimerTickHandler keeps polling until loading ends; otherwise the timer is stopped.
      if (_webBrowser.IsBusy)
      {
        _timer.Restart();
      }
      else
      {
        _timer.Stop();
      }
    }

    /// <summary>
    /// Handles the Navigating event of the WebBrowser control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="WebBrowserNavigatingEventArgs"/> instance containing the event data.</param>
    private void WebBrowserNavigatingHandler(object sender, WebBrowserNavigatingEventArgs e)
    {
      UriNavigationCancelEventArgs args;
      bool cancel;

      args = new UriNavigationCancelEventArgs(e.Url, e.TargetFrameName);

      // The navigator may set Cancel, which is copied back to stop the browser's navigation.
      _navigator.NotifyNavigating(args);

      e.Cancel = args.Cancel;

      // The address text is updated only for navigations that were not cancelled, are not aimed at
      // a named frame and do not use the file scheme; a frame load such as one with target "main"
      // leaves the combo unchanged.
      if (e.Cancel || !string.IsNullOrEmpty(e.TargetFrameName))
      {
        cancel = true;
      }
      else
      {
        cancel = e.Url.Scheme.Matches("file");
      }

      if (cancel)
      {
      }
      else
      {
        _addressCombo.Text = e.Url.ToString();
      }
    }

    private void WebBrowserStatusTextChangedHandler(object sender, EventArgs e)
    {
      _navigator.NotifyStatusTextChanged(e);
    }

    #endregion

    private IContainer _components;
    private Timer _timer;
    private CommandToolStrip _navigationMenu;

    /// <summary>
    /// Builds the tool strip and the timer, which polls every 50 ms, and registers the timer with
    /// _components so it is disposed along with them.
    /// </summary>
    private void InitializeComponent()
    {
      this._components = new Container();
      this._navigationMenu = new CommandToolStrip();
      this._timer = new Timer(_components);
      this.SuspendLayout();
      // 
      // _navigationMenu
      // 
      this._navigationMenu.Location = new System.Drawing.Point(0, 0);
      this._navigationMenu.Name = "_navigationMenu";
      this._navigationMenu.Size = new System.Drawing.Size(920, 25);
      this._navigationMenu.TabIndex = 2;
      // 
      // _timer
      // 
      _timer.Interval = 50;
      _timer.Tick += new EventHandler(this.TimerTickHandler);
      // 
      // WebBrowserDocumentHost
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(920, 444);
      this.Controls.Add(this._navigationMenu);
      this.Name = "WebBrowserDocumentHost";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private void TimerTickHandler(object sender, EventArgs e)
    {
      bool busy;

      busy = _webBrowser.IsBusy;

      if (busy)
      {
      }
      else
      {
        // Stopped before notifying, so that each busy period ends with a single NotifyNavigated
        // that carries the browser's current Url.
        _timer.Stop();
        _navigator.NotifyNavigated(new UriNavigationEventArgs(_webBrowser.Url));
      }
    }
  }
}
