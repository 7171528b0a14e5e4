using System;
using System.ComponentModel;
using System.Media;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Represents a Document which hosts a Web Browser.
  /// </summary>
  /// <seealso cref="T:Cyotek.ApplicationServices.Document" />
  /// <seealso cref="T:Cyotek.ApplicationServices.Windows.Forms.INavigator" />
  /// <seealso cref="T:Cyotek.ApplicationServices.Windows.Forms.IHistoryNavigator" />
  [MetaData(MetaDataType.Name, "WebBrowser.Title")]
  [MetaData(MetaDataType.Icon, "webbrowser.ico")]
  [AutoRegister]
  [DocumentType("c907384c-71ec-40e6-9d98-4157bc885956", false)]
  public class WebBrowserDocument : Document, INavigator, IHistoryNavigator
  {
    #region Instance Fields

    /// <summary>
    /// Key for CanGoBackChanged handlers in the component's Events list.
    /// </summary>
    private static readonly object _canGoBackChanged;

    /// <summary>
    /// Key for CanGoForwardChanged handlers in the component's Events list.
    /// </summary>
    private static readonly object _canGoForwardChanged;

    // Reflects the AutoUpdateTitle property value.
    private bool _maintainDocumentCaption;

    /// <summary>
    /// Key for DocumentTitleChanged handlers in the component's Events list.
    /// </summary>
    private static readonly object _documentTitleChanged;

    /// <summary>
    /// Key for Navigated handlers in the component's Events list.
    /// </summary>
    private static readonly object _navigated;

    /// <summary>
    /// Key for Navigating handlers in the component's Events list.
    /// </summary>
    private static readonly object _navigating;

    /// <summary>
    /// Key for StatusTextChanged handlers in the component's Events list.
    /// </summary>
    private static readonly object _statusTextChanged;

    /// <summary>
    /// Null means there is no home page; a Home request then only plays a sound.
    /// </summary>
    private Uri _homeUri;

    // Reflects the ShowContextMenu property value.
    private bool _showContextMenu;

    // Reflects the ShowNavigationBar property value.
    private bool _showNavigationBar;

    #endregion Instance Fields

    #region Public Instance Constructors
    /// <summary>
    /// Each event gets its own key object so that all handlers can share the component's
    /// EventHandlerList; keys are compared by reference, so each one must stay a distinct instance.
    /// </summary>
    static WebBrowserDocument()
    {
      _canGoBackChanged = new object();
      _canGoForwardChanged = new object();
      _documentTitleChanged = new object();
      _navigated = new object();
      _navigating = new object();
      _statusTextChanged = new object();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:Cyotek.ApplicationServices.Windows.Forms.WebBrowserDocument"/> class.
    /// </summary>
    /// <param name="application">Document parent application.</param>
    public WebBrowserDocument(IApplication application)
        : base(application)
    {
      // A placeholder name until a page title or caller supplies another.
      this.Name = "Untitled";

      // Both flags go through their setters, but no host exists during construction, so only the
      // backing fields change here.
      this.ShowContextMenu = true;
      this.ShowNavigationBar = true;
      // The field is set directly rather than through AutoUpdateTitle, but with the same effect:
      // captions follow page titles by default.
      _maintainDocumentCaption = true;
    }

    #endregion Public Instance Constructors

    #region Public Instance Events
    [Category("Property Changed")]
    public event EventHandler CanGoBackChanged
    {
      add { this.Events.AddHandler(_canGoBackChanged, value); }
      remove { this.Events.RemoveHandler(_canGoBackChanged, value); }
    }

    [Category("Property Changed")]
    public event EventHandler CanGoForwardChanged
    {
      add { this.Events.AddHandler(_canGoForwardChanged, value); }
      remove { this.Events.RemoveHandler(_canGoForwardChanged, value); }
    }

    [Category("Property Changed")]
    public event EventHandler DocumentTitleChanged
    {
      add { this.Events.AddHandler(_documentTitleChanged, value); }
      remove { this.Events.RemoveHandler(_documentTitleChanged, value); }
    }

    [Category("Navigation")]
    public event EventHandler<UriNavigationEventArgs> Navigated
    {
      add { this.Events.AddHandler(_navigated, value); }
      remove { this.Events.RemoveHandler(_navigated, value); }
    }

    [Category("Navigation")]
    public event EventHandler<UriNavigationCancelEventArgs> Navigating
    {
      add { this.Events.AddHandler(_navigating, value); }
      remove { this.Events.RemoveHandler(_navigating, value); }
    }

    [Category("Property Changed")]
    public event EventHandler StatusTextChanged
    {
      add { this.Events.AddHandler(_statusTextChanged, value); }
      remove { this.Events.RemoveHandler(_statusTextChanged, value); }
    }
    #endregion Public Instance Events

    #region Public Instance Properties

    /// <summary>
    /// Gets or sets a value indicating whether the <see cref="T:Cyotek.ApplicationServices.Windows.Forms.WebBrowserDocument"/> should update
    /// the <see cref="P:Cyotek.ApplicationServices.ApplicationDocument.Caption"/> with the navigated page title.
    /// </summary>
    /// <value><see langword="true"/> to maintain the title;
    /// otherwise, <see langword="false"/>.
    /// The default is <see langword="true"/>.</value>
    public bool AutoUpdateTitle
    {
      get { return _maintainDocumentCaption; }
      set { _maintainDocumentCaption = value; }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="T:Cyotek.ApplicationServices.Windows.Forms.WebBrowserDocument"/> can
    /// navigate backward in its history list.
    /// </summary>
    /// <value>
    ///   <see langword="true"/> if the browser can navigate backward;
    /// otherwise, <see langword="false"/>.
    /// </value>
    public bool CanGoBack
    {
      // False, rather than an exception, while no host or browser exists yet.
      get { return this.WebBrowser != null && this.WebBrowser.CanGoBack; }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="T:Cyotek.ApplicationServices.Windows.Forms.WebBrowserDocument"/> can
    /// navigate forward in its history list.
    /// </summary>
    /// <value>
    ///   <see langword="true"/> if the browser can navigate forward;
    /// otherwise, <see langword="false"/>.
    /// </value>
    public bool CanGoForward
    {
      get { return this.WebBrowser != null && this.WebBrowser.CanGoForward; }
    }

    /// <summary>
    /// Gets the title of the document currently displayed.
    /// </summary>
    /// <value>
    /// The title of the current document.
    /// </value>
    public string DocumentTitle
    {
      // Null while no host or browser exists.
      get { return this.WebBrowser == null ? null : this.WebBrowser.DocumentTitle; }
    }

    /// <summary>
    /// Gets or sets the <see cref="T:System.Uri"/> of the home page of the <see cref="T:Cyotek.ApplicationServices.Windows.Forms.WebBrowserDocument"/>.
    /// </summary>
    /// <value>The URL of the home page.</value>
    public Uri HomeUri
    {
      get { return _homeUri; }
      set { _homeUri = value; }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="T:Cyotek.ApplicationServices.Windows.Forms.WebBrowserDocument"/> is currently navigating.
    /// </summary>
    /// <value><see langword="true"/> if the browser is currently navigating; otherwise, <see langword="false"/>.</value>
    public bool IsNavigating
    {
      // Unlike CanGoBack, DocumentTitle and StatusText, this getter does not check for a missing
      // host, so it needs the host to have been created before it is read.
      get { return this.WebBrowser.IsBusy; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the standard WebBrowser context menu is displayed.
    /// </summary>
    /// <value>
    ///   <see langword="true"/> if the standard WebBrowser context menu is displayed;
    /// otherwise, <see langword="false"/>.
    /// </value>
    public bool ShowContextMenu
    {
      get { return _showContextMenu; }
      set
      {
        _showContextMenu = value;

        // The value is stored even when no browser exists yet, so it can be applied once the host
        // and its browser are created.
        if (this.WebBrowser != null)
        {
          this.WebBrowser.IsWebBrowserContextMenuEnabled = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the Navigation Bar is displayed in the <see cref="T:Cyotek.ApplicationServices.Windows.Forms.WebBrowserDocument"/>.
    /// </summary>
    /// <value><see langword="true"/> to show the Navigation Bar; otherwise, <see langword="false"/>.</value>
    public bool ShowNavigationBar
    {
      get { return _showNavigationBar; }
      set
      {
        // Assigning the current value does nothing, so the host's navigation bar is only touched
        // on a real change. The constructor's assignment of true therefore has no effect on the
        // host, since the field starts false.
        if (this.ShowNavigationBar != value)
        {
          _showNavigationBar = value;

          // Before the host exists only the field is stored; the host is then left to read
          // ShowNavigationBar when it builds its bar.
          if (this.Host != null)
          {
            ((WebBrowserDocumentHost)this.Host).NavigationBar.Visible = this.ShowNavigationBar;
          }
        }
      }
    }

    /// <summary>
    /// Gets the status bar text of the <see cref="T:Cyotek.ApplicationServices.Windows.Forms.WebBrowserDocument" />.
    /// </summary>
    /// <value>
    /// The current status bar text of the
    /// <see cref="T:Cyotek.ApplicationServices.Windows.Forms.WebBrowserDocument"/>.
    /// </value>
    public string StatusText
    {
      // Null while no host or browser exists.
      get { return this.WebBrowser == null ? null : this.WebBrowser.StatusText; }
    }

    /// <summary>
    /// Gets the embedded web browser control which represents the underlying model behind Windows Form's support for Web browsing.
    /// </summary>
    protected WebBrowser WebBrowser
    {
      get
      {
        WebBrowserDocumentHost host;

        // The host is always created by CreateHost as a WebBrowserDocumentHost, so this cast
        // relies on CreateHost not being overridden to return another type.
        host = (WebBrowserDocumentHost)this.Host;

        // Null before the host is created; callers that do not check for this fail until it
        // exists.
        return host == null ? null : host.WebBrowser;
      }
    }

    #endregion Public Instance Properties

    #region Public Instance Methods

    /// <summary>
    /// Always reports that nothing was loaded, whatever the serialization context holds.
    /// </summary>
    public override bool Load(SerializationContext serializationContext, object context)
    {
      return false;
    }

    /// <summary>
    /// Navigates to the specified <see cref="T:System.Uri"/>.
    /// </summary>
    /// <param name="uri">The address to navigate to.</param>
    public virtual void Navigate(Uri uri)
    {
      // Needs the host to exist: WebBrowser is null until the host is created, and unlike the
      // property getters this call does not check for that.
      this.WebBrowser.Navigate(uri);
    }

    /// <summary>
    /// Navigates to a <see cref="T:System.Uri"/> using the specified <see cref="T:Cyotek.ApplicationServices.Windows.Forms.NavigationDirection"/>.
    /// </summary>
    /// <param name="direction">One of the <see cref="T:Cyotek.ApplicationServices.Windows.Forms.NavigationDirection"/>
    /// values specifying the type of navigation.</param>
    public virtual void Navigate(NavigationDirection direction)
    {
      // Any direction other than Home, Previous or Next falls through the switch without effect.
      switch (direction)
      {
        case NavigationDirection.Home:
          if (_homeUri != null)
          {
            this.Navigate(_homeUri);
          }
          else
          {
            // With no home page set, the request is not an error; the user only hears the system
            // asterisk sound and nothing navigates.
            SystemSounds.Asterisk.Play();
          }
          break;

        case NavigationDirection.Previous:
          // Checking CanGoBack first makes a Previous request with no history a silent no-op
          // rather than a call into the browser with nothing to go back to.
          if (this.WebBrowser.CanGoBack)
          {
            this.WebBrowser.GoBack();
          }
          break;

        case NavigationDirection.Next:
          // Same rule as Previous: with nothing ahead in the history, a Next request does nothing
          // and makes no sound.
          if (this.WebBrowser.CanGoForward)
          {
            this.WebBrowser.GoForward();
          }
          break;
      }
    }

    /// <summary>
    /// Refreshes the current page.
    /// </summary>
    public virtual void Refresh()
    {
      this.WebBrowser.Refresh();
    }

    /// <summary>
    /// Cancels the current navigation.
    /// </summary>
    public virtual void Stop()
    {
      this.WebBrowser.Stop();
    }

    #endregion Public Instance Methods
    #region -    IDocumentNavigator    -

    /// <summary>
    /// Notifies the host that the <see cref="P:Cyotek.ApplicationServices.Windows.Forms.IHistoryNavigator.CanGoBack"/> property has changed.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    void IHistoryNavigator.NotifyCanGoBackChanged(EventArgs e)
    {
      // The host calls these Notify members when the browser reports a change; each one forwards
      // to the matching protected On method so that derived classes can override it.
      this.OnCanGoBackChanged(e);
    }

    /// <summary>
    /// Notifies the host that the <see cref="P:Cyotek.ApplicationServices.Windows.Forms.IHistoryNavigator.CanGoForward"/> property has changed.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    void IHistoryNavigator.NotifyCanGoForwardChanged(EventArgs e)
    {
      this.OnCanGoForwardChanged(e);
    }

    #region -    INavigator    -

    /// <summary>
    /// Notifies the host that the <see cref="P:Cyotek.ApplicationServices.Windows.Forms.INavigator.DocumentTitle"/> property has changed.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    void INavigator.NotifyDocumentTitleChanged(EventArgs e)
    {
      this.OnDocumentTitleChanged(e);
    }

    /// <summary>
    /// Notifies the host that the <see cref="E:Cyotek.ApplicationServices.Windows.Forms.INavigator.Navigated"/> event has occurred.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    void INavigator.NotifyNavigated(UriNavigationEventArgs e)
    {
      this.OnNavigated(e);
    }

    /// <summary>
    /// Notifies the host that the <see cref="E:Cyotek.ApplicationServices.Windows.Forms.INavigator.Navigating"/> event has occurred.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    void INavigator.NotifyNavigating(UriNavigationCancelEventArgs e)
    {
      this.OnNavigating(e);
    }

    /// <summary>
    /// Notifies the host that the <see cref="P:Cyotek.ApplicationServices.Windows.Forms.INavigator.StatusText"/> property has changed.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    void INavigator.NotifyStatusTextChanged(EventArgs e)
    {
      this.OnStatusTextChanged(e);
    }

    #endregion

    #endregion
    #region Protected Instance Methods

    /// <summary>
    /// The host type returned here must stay WebBrowserDocumentHost, because the WebBrowser and
    /// ShowNavigationBar members cast Host to it.
    /// </summary>
    protected override IWindowHost CreateHost()
    {
      return new WebBrowserDocumentHost();
    }

    /// <summary>
    /// Raises the <see cref="E:Cyotek.ApplicationServices.Windows.Forms.WebBrowserDocument.CanGoBackChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected virtual void OnCanGoBackChanged(EventArgs e)
    {
      EventHandler handler;

      // Null when no handler is attached; the EventHandlerList holds every subscriber under this
      // key as one combined delegate.
      handler = (EventHandler)this.Events[_canGoBackChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="E:Cyotek.ApplicationServices.Windows.Forms.WebBrowserDocument.CanGoForwardChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected virtual void OnCanGoForwardChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_canGoForwardChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="E:Cyotek.ApplicationServices.Windows.Forms.WebBrowserDocument.DocumentTitleChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected virtual void OnDocumentTitleChanged(EventArgs e)
    {
      EventHandler handler;

      if (_maintainDocumentCaption)
      {
        // Only the caption moves to the page title here; the DocumentTitleChanged handlers below
        // still run when AutoUpdateTitle is false. This line reads the browser through the host,
        // so it relies on the host existing whenever the title change is reported.
        this.Caption = this.WebBrowser.DocumentTitle;
      }

      handler = (EventHandler)this.Events[_documentTitleChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="E:Cyotek.ApplicationServices.Windows.Forms.WebBrowserDocument.Navigated"/> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected virtual void OnNavigated(UriNavigationEventArgs e)
    {
      EventHandler<UriNavigationEventArgs> handler;

      handler = (EventHandler<UriNavigationEventArgs>)this.Events[_navigated];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="E:Cyotek.ApplicationServices.Windows.Forms.WebBrowserDocument.Navigating"/> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected virtual void OnNavigating(UriNavigationCancelEventArgs e)
    {
      EventHandler<UriNavigationCancelEventArgs> handler;

      // Handlers may set Cancel on the shared arguments. Whatever acts on that value reads it
      // after this method returns, so the order of handlers decides the final value.
      handler = (EventHandler<UriNavigationCancelEventArgs>)this.Events[_navigating];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="E:Cyotek.ApplicationServices.Windows.Forms.WebBrowserDocument.StatusTextChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected virtual void OnStatusTextChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_statusTextChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion Protected Instance Methods

  }
}
