/*
 * Base class for application commands that hold display data (text, tooltip, images, shortcut
 * keys) and a flags-based visual state, and raise change events when that state changes. Enabled,
 * Visible and Checked are bits of one VisualComponentState value. Their bool properties go through
 * SetState, which rebuilds the whole value and assigns it to State; the State setter compares old
 * and new bits to raise the specific events, then StateChanged. Handlers are stored in an
 * EventHandlerList that is created only when the first handler is added. The argument-taking
 * Execute records a usage counter keyed by Name, and derived classes override it to do the actual
 * work.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.ApplicationServices.Commands
{
  [Localizable(true)]
  public abstract class Command : ICommand, IApplicationComponent, IVisualComponent, IDisposable
  {
    #region Constants

    /// <summary>
    /// Shared empty array passed by the one-argument Execute, so each call avoids allocating a new
    /// array.
    /// </summary>
    internal static readonly object[] EmptyArguments = new object[0];

    /// <summary>
    /// Keys for the event list; EventHandlerList matches keys by reference, so each event needs its
    /// own object instance.
    /// </summary>
    private static readonly object _stateChangedEvent = new object();

    private static readonly object _enabledChangedEvent = new object();

    private static readonly object _checkedChangedEvent = new object();

    private static readonly object _visibleChangedEvent = new object();

    private static readonly object _behaviorOptionsChangedEvent = new object();

    #endregion

    #region Instance Fields

    private char _accelerator;

    private IApplication _application;

    private VisualComponentBehavior _behavior;

    private EventHandlerList _events;

    private bool _isDisposed;

    private string _largeImageName;

    private string _name;

    private Keys _shortcutKeys;

    private Image _smallImage;

    private string _smallImageName;

    private VisualComponentState _state;

    private object _tag;

    private string _text;

    private string _toolTipText;

    #endregion

    #region Constructors

    protected Command(IApplication application, string name)
    {
      _application = application;
      _name        = name;
      // A new command starts visible and enabled but unchecked.
      _state       = VisualComponentState.Visible | VisualComponentState.Enabled;
      _behavior    = VisualComponentBehavior.ShowShortcutKeys;
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler BehaviorOptionsChanged
    {
      // Adding a handler goes through Events, which creates the list; removing uses _events?. so a
      // remove before any add neither creates a list nor fails.
      add => this.Events.AddHandler(_behaviorOptionsChangedEvent, value);
      remove => _events?.RemoveHandler(_behaviorOptionsChangedEvent, value);
    }

    [Category("Property Changed")]
    public event EventHandler CheckedChanged
    {
      add => this.Events.AddHandler(_checkedChangedEvent, value);
      remove => _events?.RemoveHandler(_checkedChangedEvent, value);
    }

    [Category("Property Changed")]
    public event EventHandler EnabledChanged
    {
      add => this.Events.AddHandler(_enabledChangedEvent, value);
      remove => _events?.RemoveHandler(_enabledChangedEvent, value);
    }

    [Category("Property Changed")]
    public event EventHandler StateChanged
    {
      add => this.Events.AddHandler(_stateChangedEvent, value);
      remove => _events?.RemoveHandler(_stateChangedEvent, value);
    }

    [Category("Property Changed")]
    public event EventHandler VisibleChanged
    {
      add => this.Events.AddHandler(_visibleChangedEvent, value);
      remove => _events?.RemoveHandler(_visibleChangedEvent, value);
    }

    #endregion

    #region Properties

    public char Accelerator
    {
      get => _accelerator;
      set => _accelerator = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IApplication Application
    {
      get => _application;
      protected set => _application = value;
    }

    public bool Checked
    {
      // Reads a single bit of State; for example, State = Visible|Enabled gives Checked == false.
      get => (this.State & VisualComponentState.Checked) != 0;
      set => this.SetState(VisualComponentState.Checked, value);
    }

    public bool Enabled
    {
      get => (this.State & VisualComponentState.Enabled) != 0;
      set => this.SetState(VisualComponentState.Enabled, value);
    }

    [Browsable(false)]
    public bool IsDisposed => _isDisposed;

    public string LargeImageName
    {
      get => _largeImageName;
      set => _largeImageName = value;
    }

    public string Name
    {
      get => _name;
      set => _name = value;
    }

    public Keys ShortcutKeys
    {
      get => _shortcutKeys;
      set => _shortcutKeys = value;
    }

    public bool ShowShortcutKeys
    {
      get => (this.BehaviorOptions & VisualComponentBehavior.ShowShortcutKeys) != 0;
      set => this.SetBehaviorOptions(VisualComponentBehavior.ShowShortcutKeys, value);
    }

    public Image SmallImage
    {
      get => _smallImage;
      set => _smallImage = value;
    }

    public string SmallImageName
    {
      get => _smallImageName;
      set => _smallImageName = value;
    }

    [DefaultValue(null)]
    [TypeConverter(typeof(StringConverter))]
    public object Tag
    {
      get => _tag;
      set => _tag = value;
    }

    public string Text
    {
      get => _text;
      set
      {
        // The static String.Equals accepts null on either side, so assigning null over null raises
        // nothing.
        bool changed = !String.Equals(_text, value);

        if (changed)
        {
          _text = value;
          // Text is not a state flag, so a change raises only StateChanged and none of the
          // specific events.
          this.OnStateChanged(EventArgs.Empty);
        }
      }
    }

    public string ToolTipText
    {
      get => _toolTipText;
      set
      {
        bool changed = !String.Equals(_toolTipText, value);

        if (changed)
        {
          _toolTipText = value;
          this.OnStateChanged(EventArgs.Empty);
        }
      }
    }

    public bool Visible
    {
      get => (this.State & VisualComponentState.Visible) != 0;
      set => this.SetState(VisualComponentState.Visible, value);
    }

    #endregion

    #region Implemented Interfaces

    #region IApplicationComponent

    /// <summary>
    /// The explicit interface setters write the fields directly, so they skip change detection and
    /// raise no events.
    /// </summary>
    IApplication IApplicationComponent.Application
    {
      get => _application;
      set => _application = value;
    }

    #endregion

    #region IVisualComponent

    VisualComponentBehavior IVisualComponent.BehaviorOptions
    {
      get => _behavior;
      set => _behavior = value;
    }

    VisualComponentState IVisualComponent.State
    {
      get => _state;
      set => _state = value;
    }

    #endregion

    #endregion

    #region Protected Properties

    protected VisualComponentBehavior BehaviorOptions
    {
      get => _behavior;
      set
      {
        bool changed = _behavior != value;

        if (changed)
        {
          _behavior = value;
          this.OnBehaviorOptionsChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Creates the list on first access and reuses it afterwards.
    /// </summary>
    protected EventHandlerList Events => _events ?? (_events = new EventHandlerList());

    protected VisualComponentState State
    {
      get => _state;
      set
      {
        bool changed = _state != value;

        if (changed)
        {
          VisualComponentState oldValue = _state;

          // The field is updated before any event is raised, so handlers that read Enabled,
          // Visible or Checked see the new value.
          _state = value;

          // Example: old Visible|Enabled and new Visible|Checked raises EnabledChanged and then
          // CheckedChanged, skips VisibleChanged, and finally raises StateChanged. The specific
          // events always fire in the order Enabled, Visible, Checked, with StateChanged last.
          if ((oldValue & VisualComponentState.Enabled) != (value & VisualComponentState.Enabled))
          {
            this.OnEnabledChanged(EventArgs.Empty);
          }

          if ((oldValue & VisualComponentState.Visible) != (value & VisualComponentState.Visible))
          {
            this.OnVisibleChanged(EventArgs.Empty);
          }

          if ((oldValue & VisualComponentState.Checked) != (value & VisualComponentState.Checked))
          {
            this.OnCheckedChanged(EventArgs.Empty);
          }

          this.OnStateChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Empty hook that derived commands can override to respond to being attached to a host.
    /// </summary>
    public virtual void Attach(CommandBarItemType hostType, object host)
    {
    }

    public void Dispose()
    {
      this.Dispose(true);
      // Cleanup has already run, so this stops the finalizer from calling Dispose(false) later.
      GC.SuppressFinalize(this);
    }

    public virtual void Execute(CommandSource source, params object[] arguments)
    {
      // The base Execute only increments the usage counter, so an override that wants the count
      // recorded must call base.Execute.
      Session.IncrementCounter(@"Commands", this.Name);
    }

    public void Execute(CommandSource source)
    {
      this.Execute(source, EmptyArguments);
    }

    #endregion

    #region Unsorted

    /// <summary>
    /// Defaults to true; derived commands override this to report whether they can run.
    /// </summary>
    public virtual bool Validate()
    {
      return true;
    }

    /// <summary>
    /// Forwards to the public virtual Execute, so calls made through ICommand still reach derived
    /// overrides.
    /// </summary>
    void ICommand.Execute(CommandSource e, params object[] arguments)
    {
      this.Execute(e, arguments);
    }

    void IVisualComponent.OnShow(object e)
    {
      this.OnShow(e);
    }

    #endregion

    #region Overrides

    ~Command()
    {
      // Runs only when Dispose was never called, and passes false because other managed objects
      // may already be finalized.
      this.Dispose(false);
    }

    #endregion

    #region Protected Methods

    protected virtual void Dispose(bool disposing)
    {
      // The guard makes the flag a one-way switch; derived overrides can check IsDisposed to avoid
      // running their cleanup twice.
      if (!_isDisposed)
      {
        _isDisposed = true;
      }
    }

    protected virtual void OnBehaviorOptionsChanged(EventArgs e)
    {
      // Checking _events first stops the Events property from allocating a list only to find no
      // handler for this key.
      if (_events != null)
      {
        EventHandler handler = (EventHandler)this.Events[_behaviorOptionsChangedEvent];
        handler?.Invoke(this, e);
      }
    }

    protected virtual void OnCheckedChanged(EventArgs e)
    {
      if (_events != null)
      {
        EventHandler handler = (EventHandler)this.Events[_checkedChangedEvent];
        handler?.Invoke(this, e);
      }
    }

    protected virtual void OnEnabledChanged(EventArgs e)
    {
      if (_events != null)
      {
        EventHandler handler = (EventHandler)this.Events[_enabledChangedEvent];
        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Empty hook, reached through IVisualComponent.OnShow.
    /// </summary>
    protected virtual void OnShow(object host)
    {
    }

    protected virtual void OnStateChanged(EventArgs e)
    {
      if (_events != null)
      {
        EventHandler handler = (EventHandler)this.Events[_stateChangedEvent];
        handler?.Invoke(this, e);
      }
    }

    protected virtual void OnVisibleChanged(EventArgs e)
    {
      if (_events != null)
      {
        EventHandler handler = (EventHandler)this.Events[_visibleChangedEvent];
        handler?.Invoke(this, e);
      }
    }

    #endregion

    #region Private Methods

    private void SetBehaviorOptions(VisualComponentBehavior flag, bool value)
    {
      // Reads through the property and writes back through it, so BehaviorOptionsChanged fires
      // only when the flag actually changes.
      VisualComponentBehavior options = this.BehaviorOptions;

      if (value)
      {
        options |= flag;
      }
      else
      {
        options &= ~flag;
      }

      this.BehaviorOptions = options;
    }

    private void SetState(VisualComponentState flag, bool value)
    {
      // Example: State = Visible|Enabled and SetState(Enabled, false) clears the bit, leaving
      // Visible, which raises EnabledChanged and then StateChanged. Setting a bit that is already
      // set leaves the value unchanged, so no events fire.
      VisualComponentState state = this.State;

      if (value)
      {
        state |= flag;
      }
      else
      {
        state &= ~flag;
      }

      // Assigns through the State property rather than the field, so the per-flag comparison and
      // event raising run.
      this.State = state;
    }

    #endregion

    #region Static Constructors

    /// <summary>
    /// Gives each event key a fresh object before any instance exists, so every Command instance
    /// uses the same keys.
    /// </summary>
    static Command()
    {
      Command._stateChangedEvent = new object();
      Command._enabledChangedEvent = new object();
      Command._checkedChangedEvent = new object();
      Command._visibleChangedEvent = new object();
      Command._behaviorOptionsChangedEvent = new object();
    }

    #endregion
  }
}
