/*
 * Abstract base for a window component that keeps its own appearance and state values (caption,
 * icon, close button, dock state, dirty flag, window state) and hands runtime window work to an
 * IWindowHost. Each setter for those values raises its matching change event only when the new
 * value differs from the stored one. Events are stored in an EventHandlerList created on first
 * use, keyed by static objects that every instance shares. The host must be assigned through
 * IWindowComponent.Host or the protected Host property before Activate, Show, Hide, Dock, Float,
 * Active, IsFloating or IsVisible is used, because those dereference it without a null check. The
 * host reports activation, closing, deactivation and visibility back through the explicit Notify
 * methods, and actions are forwarded to the host when it implements IActionProcessor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using Cyotek.Collections;

namespace Cyotek.ApplicationServices
{
  #region Types

  [Localizable(true)]
  public abstract class WindowComponent : IWindowComponent, IApplicationComponent, IActionProcessor, IChanged, IDisposable
  {
    #region Fields

    /// <summary>
    /// Event keys shared by all instances; only the object identity matters, so each distinct
    /// instance selects its own handler slot in the EventHandlerList.
    /// </summary>
    private static readonly object _activatedEvent;
    private static readonly object _captionChangedEvent;
    private static readonly object _closeButtonChangedEvent;
    private static readonly object _closedEvent;
    private static readonly object _closingEvent;
    private static readonly object _deactivateEvent;
    private static readonly object _dockStateChangedEvent;
    private static readonly object _hideOnCloseChangedEvent;
    private static readonly object _iconChangedEvent;
    private static readonly object _isDirtyChangedEvent;
    private static readonly object _toolTipTextChangedEvent;
    private static readonly object _visibleChangedEvent;
    private static readonly object _windowStateChangedEvent;

    private IApplication _application;
    private string _caption;
    private bool _closeButton;
    private DockState _dockState;
    /// <summary>
    /// Stays null until the Events property is first read, by a subscription or by raising an
    /// event.
    /// </summary>
    private EventHandlerList _events;
    private bool _hideOnClose;
    /// <summary>
    /// Null until assigned from outside; the members that delegate to it throw
    /// NullReferenceException while it is unset.
    /// </summary>
    private IWindowHost _host;
    private Icon _icon;
    private Guid _id;
    private bool _isDirty;
    private bool _isDisposed;
    private string _name;
    private WindowOptions _options;
    private bool _readOnly;
    private object _tag;
    private string _toolTip;
    private Guid _typeId;
    /// <summary>
    /// Extra class names exposed through IWindowComponent.WindowClassNames; derived classes set
    /// them through the protected property.
    /// </summary>
    private string[] _windowClassNames;
    private WindowState _windowState;

    #endregion

    #region Constructors

    /// <summary>
    /// Assigns a fresh Guid, so Id is non-empty from construction on, and the protected Id setter's
    /// guard applies from then on.
    /// </summary>
    protected WindowComponent(IApplication application)
    {
      _application = application;
      _id = Guid.NewGuid();
      _hideOnClose = true;
      // Starts as the empty array from EmptyArray rather than null, so readers of WindowClassNames
      // can enumerate it without a null check.
      _windowClassNames = EmptyArray<string>.Empty;
      _closeButton = true;
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Reads straight from the host, so this throws if no host has been attached yet.
    /// </summary>
    [Browsable(false)]
    public bool Active => _host.Active;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public IApplication Application => _application;

    [Category("Appearance")]
    [DefaultValue("")]
    public string Caption
    {
      get { return _caption; }
      set
      {
        // The static string.Equals accepts nulls on either side, but treats null and an empty
        // string as different, so switching between them raises CaptionChanged.
        if (!string.Equals(_caption, value))
        {
          _caption = value;
          OnCaptionChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(true)]
    public bool CloseButton
    {
      get { return _closeButton; }
      set
      {
        if (_closeButton != value)
        {
          _closeButton = value;
          OnCloseButtonChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue("")]
    public DockState DockState
    {
      get { return _dockState; }
      set
      {
        if (_dockState != value)
        {
          _dockState = value;
          OnDockStateChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Behavior")]
    [DefaultValue(true)]
    public bool HideOnClose
    {
      get { return _hideOnClose; }
      set
      {
        if (_hideOnClose != value)
        {
          _hideOnClose = value;
          OnHideOnCloseChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(Image), null)]
    public Icon Icon
    {
      get { return _icon; }
      set
      {
        // Compares references, so assigning a different Icon instance with the same image still
        // stores it and raises IconChanged.
        if (_icon != value)
        {
          _icon = value;
          OnIconChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Guid Id
    {
      get { return _id; }
      protected set
      {
        // Rejects any assignment once a non-empty id is held; unlike TypeId, even setting the same
        // value throws.
        if (_id != Guid.Empty)
        {
          throw new ApplicationException(Resources.ReadOnlyId);
        }

        _id = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool IsDirty
    {
      get { return _isDirty; }
      set
      {
        if (_isDirty != value)
        {
          _isDirty = value;
          OnIsDirtyChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    public bool IsDisposed => _isDisposed;

    [Category("Appearance")]
    [DefaultValue(false)]
    public bool IsFloating
    {
      get { return _host.IsFloating; }
      // Passes straight to the host with no change event here; the host decides what floating
      // means.
      set { _host.IsFloating = value; }
    }

    [Browsable(false)]
    public bool IsVisible => _host.IsVisible;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public string Name
    {
      get { return _name; }
      // Plain field with no change event, unlike Caption.
      set { _name = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public WindowOptions Options
    {
      get { return _options; }
      protected set { _options = value; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ReadOnly
    {
      get { return _readOnly; }
      protected set { _readOnly = value; }
    }

    public object Tag
    {
      get { return _tag; }
      set { _tag = value; }
    }

    [Category("Appearance")]
    [DefaultValue("")]
    public string ToolTipText
    {
      get { return _toolTip; }
      set
      {
        // Reads through the getter, which returns the same field, so the behavior matches a direct
        // field comparison.
        if (this.ToolTipText != value)
        {
          _toolTip = value;
          OnToolTipTextChanged(EventArgs.Empty);
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Guid TypeId
    {
      get { return _typeId; }
      protected set
      {
        // Re-assigning the current value is a no-op and never throws. Example: Empty to A is
        // accepted, A to A does nothing, A to B throws.
        if (_typeId != value)
        {
          if (_typeId != Guid.Empty)
          {
            throw new ApplicationException(Resources.ReadOnlyId);
          }

          _typeId = value;
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(WindowState.Normal)]
    public WindowState WindowState
    {
      get { return _windowState; }
      set
      {
        // A change to the stored state alone raises WindowStateChanged; nothing here tells the
        // host to resize or restore.
        if (this.WindowState != value)
        {
          _windowState = value;
          OnWindowStateChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    public abstract WindowType WindowType { get; }

    #endregion

    #region Interface Properties

    /// <summary>
    /// Explicit implementation lets framework code swap the application, while the public
    /// Application property stays read-only.
    /// </summary>
    IApplication IApplicationComponent.Application
    {
      get { return _application; }
      set { _application = value; }
    }

    /// <summary>
    /// Calls the virtual CreateParams, so a derived override is what the framework receives.
    /// </summary>
    WindowCreateParams IWindowComponent.CreateParams => this.CreateParams;

    /// <summary>
    /// Attachment point the framework uses to give this component its host; it writes the same
    /// field as the protected Host property.
    /// </summary>
    IWindowHost IWindowComponent.Host
    {
      get { return _host; }
      set { _host = value; }
    }

    Guid IWindowComponent.Id
    {
      get { return _id; }
      // Routes through the protected Id setter so its guard applies to interface callers too.
      set { this.Id = value; }
    }

    string IWindowComponent.Name
    {
      get { return this.Name; }
      set { this.Name = value; }
    }

    bool IWindowComponent.ReadOnly
    {
      get { return this.ReadOnly; }
      set { this.ReadOnly = value; }
    }

    Guid IWindowComponent.TypeId
    {
      get { return this.TypeId; }
      set { this.TypeId = value; }
    }

    /// <summary>
    /// Returns the stored array itself, so a caller that writes into it changes what this component
    /// reports.
    /// </summary>
    string[] IWindowComponent.WindowClassNames => this.WindowClassNames;

    #endregion

    #region Instance Events

    /// <summary>
    /// Occurs when the component is activated.
    /// </summary>
    [Category("Action")]
    public event EventHandler Activated
    {
      // Adding goes through Events, which creates the list; removing reads the field directly so
      // unsubscribing never allocates and simply returns when nothing was ever added.
      add { this.Events.AddHandler(_activatedEvent, value); }
      remove
      {
        EventHandlerList handlerList = _events;
        if (handlerList == null)
        {
          return;
        }

        handlerList.RemoveHandler(_activatedEvent, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler CaptionChanged
    {
      add { this.Events.AddHandler(_captionChangedEvent, value); }
      remove
      {
        EventHandlerList handlerList = _events;
        if (handlerList == null)
        {
          return;
        }

        handlerList.RemoveHandler(_captionChangedEvent, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler CloseButtonChanged
    {
      add { this.Events.AddHandler(_closeButtonChangedEvent, value); }
      remove
      {
        EventHandlerList handlerList = _events;
        if (handlerList == null)
        {
          return;
        }

        handlerList.RemoveHandler(_closeButtonChangedEvent, value);
      }
    }

    /// <summary>
    /// Occurs when the component is closed.
    /// </summary>
    [Category("Action")]
    public event EventHandler Closed
    {
      add { this.Events.AddHandler(_closedEvent, value); }
      remove
      {
        EventHandlerList handlerList = _events;
        if (handlerList == null)
        {
          return;
        }

        handlerList.RemoveHandler(_closedEvent, value);
      }
    }

    /// <summary>
    /// Occurs when the component is closing.
    /// </summary>
    [Category("Action")]
    public event CancelEventHandler Closing
    {
      // Uses CancelEventHandler so subscribers can set Cancel on the shared CancelEventArgs.
      add { this.Events.AddHandler(_closingEvent, value); }
      remove
      {
        EventHandlerList handlerList = _events;
        if (handlerList == null)
        {
          return;
        }

        handlerList.RemoveHandler(_closingEvent, value);
      }
    }

    /// <summary>
    /// Occurs when the component is deactivated.
    /// </summary>
    [Category("Action")]
    public event EventHandler Deactivate
    {
      add { this.Events.AddHandler(_deactivateEvent, value); }
      remove
      {
        EventHandlerList handlerList = _events;
        if (handlerList == null)
        {
          return;
        }

        handlerList.RemoveHandler(_deactivateEvent, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler DockStateChanged
    {
      add { this.Events.AddHandler(_dockStateChangedEvent, value); }
      remove
      {
        EventHandlerList handlerList = _events;
        if (handlerList == null)
        {
          return;
        }

        handlerList.RemoveHandler(_dockStateChangedEvent, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler HideOnCloseChanged
    {
      add { this.Events.AddHandler(_hideOnCloseChangedEvent, value); }
      remove
      {
        EventHandlerList handlerList = _events;
        if (handlerList == null)
        {
          return;
        }

        handlerList.RemoveHandler(_hideOnCloseChangedEvent, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler IconChanged
    {
      add { this.Events.AddHandler(_iconChangedEvent, value); }
      remove
      {
        EventHandlerList handlerList = _events;
        if (handlerList == null)
        {
          return;
        }

        handlerList.RemoveHandler(_iconChangedEvent, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler IsDirtyChanged
    {
      add { this.Events.AddHandler(_isDirtyChangedEvent, value); }
      remove
      {
        EventHandlerList handlerList = _events;
        if (handlerList == null)
        {
          return;
        }

        handlerList.RemoveHandler(_isDirtyChangedEvent, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler ToolTipTextChanged
    {
      add { this.Events.AddHandler(_toolTipTextChangedEvent, value); }
      remove
      {
        EventHandlerList handlerList = _events;
        if (handlerList == null)
        {
          return;
        }

        handlerList.RemoveHandler(_toolTipTextChangedEvent, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler VisibleChanged
    {
      add { this.Events.AddHandler(_visibleChangedEvent, value); }
      remove
      {
        EventHandlerList handlerList = _events;
        if (handlerList == null)
        {
          return;
        }

        handlerList.RemoveHandler(_visibleChangedEvent, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler WindowStateChanged
    {
      add { this.Events.AddHandler(_windowStateChangedEvent, value); }
      remove
      {
        EventHandlerList handlerList = _events;
        if (handlerList == null)
        {
          return;
        }

        handlerList.RemoveHandler(_windowStateChangedEvent, value);
      }
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Returns a new default WindowCreateParams on each read unless a derived class overrides it.
    /// </summary>
    protected virtual WindowCreateParams CreateParams => new WindowCreateParams();

    /// <summary>
    /// Creates the list on first access and reuses it afterwards.
    /// </summary>
    protected EventHandlerList Events => _events ?? (_events = new EventHandlerList());

    protected IWindowHost Host
    {
      get { return _host; }
      set { _host = value; }
    }

    protected string[] WindowClassNames
    {
      get { return _windowClassNames; }
      set { _windowClassNames = value; }
    }

    #endregion

    #region Instance Methods

    public void Activate()
    {
      _host.Activate();
    }

    /// <summary>
    /// Standard dispose pattern: runs the managed path, then stops the finalizer from calling
    /// Dispose(false) later.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public void Dock()
    {
      _host.Dock();
    }

    public void Float()
    {
      _host.Float();
    }

    /// <summary>
    /// The base never finds anything and returns default(T), which is null for reference types;
    /// derived classes override both overloads to supply real lookups.
    /// </summary>
    public virtual T GetComponent<T>()
    {
      return default(T);
    }

    public virtual T GetComponent<T>(string name)
    {
      return default(T);
    }

    public void Hide()
    {
      _host.Hide();
    }

    public void Show()
    {
      _host.Show();
    }

    /// <summary>
    /// Returns the caption as is, which is null until a caption has been set.
    /// </summary>
    public override string ToString()
    {
      return _caption;
    }

    #endregion

    #region Interface Methods

    void IWindowComponent.Attach()
    {
      this.Attach();
    }

    IWindowHost IWindowComponent.CreateHost()
    {
      return this.CreateHost();
    }

    /// <summary>
    /// The Notify methods are how the host reports window events; each one just raises the matching
    /// event through the virtual On method, so overrides of those see host-driven events too.
    /// </summary>
    void IWindowComponent.NotifyActivated(EventArgs e)
    {
      this.OnActivated(e);
    }

    void IWindowComponent.NotifyClosed(EventArgs e)
    {
      this.OnClosed(e);
    }

    void IWindowComponent.NotifyClosing(CancelEventArgs e)
    {
      this.OnClosing(e);
    }

    /// <summary>
    /// NotifyDeactive maps to the Deactivate event.
    /// </summary>
    void IWindowComponent.NotifyDeactive(EventArgs e)
    {
      this.OnDeactivate(e);
    }

    void IWindowComponent.NotifyVisibleChanged(EventArgs e)
    {
      this.OnVisibleChanged(e);
    }

    /// <summary>
    /// Explicit IActionProcessor members forward to the protected virtual methods so derived
    /// classes can handle actions before or instead of the host.
    /// </summary>
    bool IActionProcessor.PerformAction(ApplicationAction e)
    {
      return this.PerformAction(e);
    }

    bool IActionProcessor.SupportsAction(ApplicationAction e)
    {
      return this.SupportsAction(e);
    }

    #endregion

    #region Protected Overridable Methods

    /// <summary>
    /// Empty hook that derived classes override; it runs only when the framework calls
    /// IWindowComponent.Attach.
    /// </summary>
    protected virtual void Attach()
    {
    }

    /// <summary>
    /// The base only records that disposal happened; repeated calls leave the flag set and do
    /// nothing else. Overrides release their own resources and should call this base method.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!_isDisposed)
      {
        _isDisposed = true;
      }
    }

    protected virtual void OnActivated(EventArgs e)
    {
      // Reading Events here creates the list even when nobody has subscribed; the indexer returns
      // null for a key with no handlers, which the null-conditional call skips.
      EventHandler handler = (EventHandler)this.Events[_activatedEvent];

      handler?.Invoke(this, e);
    }

    protected virtual void OnCaptionChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_captionChangedEvent];

      handler?.Invoke(this, e);
    }

    protected virtual void OnCloseButtonChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_closeButtonChangedEvent];

      handler?.Invoke(this, e);
    }

    protected virtual void OnClosed(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_closedEvent];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Every Closing handler sees the same CancelEventArgs, so any one of them setting Cancel is
    /// visible to the caller once this returns.
    /// </summary>
    protected virtual void OnClosing(CancelEventArgs e)
    {
      CancelEventHandler handler = (CancelEventHandler)this.Events[_closingEvent];

      handler?.Invoke(this, e);
    }

    protected virtual void OnDeactivate(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_deactivateEvent];

      handler?.Invoke(this, e);
    }

    protected virtual void OnDockStateChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_dockStateChangedEvent];

      handler?.Invoke(this, e);
    }

    protected virtual void OnHideOnCloseChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_hideOnCloseChangedEvent];

      handler?.Invoke(this, e);
    }

    protected virtual void OnIconChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_iconChangedEvent];

      handler?.Invoke(this, e);
    }

    protected virtual void OnIsDirtyChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_isDirtyChangedEvent];

      handler?.Invoke(this, e);
    }

    protected virtual void OnToolTipTextChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_toolTipTextChangedEvent];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raised only from NotifyVisibleChanged; Show and Hide do not raise it themselves, the host
    /// does through that method.
    /// </summary>
    protected virtual void OnVisibleChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_visibleChangedEvent];

      handler?.Invoke(this, e);
    }

    protected virtual void OnWindowStateChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_windowStateChangedEvent];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Returns false when there is no host or the host does not implement IActionProcessor;
    /// otherwise returns the host's result.
    /// </summary>
    protected virtual bool PerformAction(ApplicationAction action)
    {
      IActionProcessor processor = _host as IActionProcessor;

      return processor != null && processor.PerformAction(action);
    }

    /// <summary>
    /// Same fallback as PerformAction: no host, or a host without IActionProcessor, means the
    /// action is reported as unsupported.
    /// </summary>
    protected virtual bool SupportsAction(ApplicationAction action)
    {
      IActionProcessor processor = _host as IActionProcessor;

      return processor != null && processor.SupportsAction(action);
    }

    /// <summary>
    /// Derived classes decide how to close, using saveChanges to choose what to do with unsaved
    /// work, and return whether the window closed.
    /// </summary>
    public abstract bool Close(SaveChanges saveChanges);

    /// <summary>
    /// Derived classes build the host window; the framework reaches this through
    /// IWindowComponent.CreateHost.
    /// </summary>
    protected abstract IWindowHost CreateHost();

    #endregion

    /// <summary>
    /// Runs only if Dispose was never called, since Dispose suppresses finalization; passes false
    /// so overrides skip managed cleanup.
    /// </summary>
    ~WindowComponent()
    {
      Dispose(false);
    }

    #region Static Constructors

    /// <summary>
    /// Creates each event key once per type, before any instance exists, so every instance uses the
    /// same keys.
    /// </summary>
    static WindowComponent()
    {
      _activatedEvent = new object();
      _closingEvent = new object();
      _iconChangedEvent = new object();
      _dockStateChangedEvent = new object();
      _isDirtyChangedEvent = new object();
      _deactivateEvent = new object();
      _toolTipTextChangedEvent = new object();
      _visibleChangedEvent = new object();
      _closeButtonChangedEvent = new object();
      _captionChangedEvent = new object();
      _closedEvent = new object();
      _windowStateChangedEvent = new object();
      _hideOnCloseChangedEvent = new object();
    }

    #endregion
  }

  #endregion
}
