/*
 * Wraps a tool-strip track bar as a command-bar item, so the command-bar system can treat it
 * through its generic item, visual-component, sizing, progress and focus interfaces. Most
 * interface members forward to the base track bar; those that make no sense for a slider throw
 * NotSupportedException. State and BehaviorOptions are stored here, and each real change is pushed
 * to the item through the ToolStripItemExtensions helpers before the matching event is raised. Key
 * events from the hosted TrackBar control are converted to this library's argument types, and the
 * Handled and SuppressKeyPress results are copied back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Controls;
using Cyotek.ApplicationServices.Windows.Forms.Hosting;
using Cyotek.Windows.Forms.ToolStripControllerHosts;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  internal class TrackBarCommandItem : ToolStripTrackBar, ITrackBarCommandBarItem, IProgressBarCommandBarItem, ISizableCommandBarItem, ICommandBarItem, IApplicationComponent, IVisualComponent, ICommandBarItemsHost, IFocusableCommandBarItem
  {
    #region Constants

    /// <summary>
    /// Static keys for the Component.Events handler list, shared by all instances, so each event
    /// costs a list entry only once a handler is added.
    /// </summary>
    private static readonly object _behaviorOptionsChanged = new object();

    private static readonly object _stateChanged = new object();

    private static readonly object _keyDown = new object();

    private static readonly object _keyPress = new object();

    private static readonly object _keyUp = new object();

    #endregion

    #region Fields

    private VisualComponentBehavior _behaviorOptions;

    private ICommand _command;

    private bool _spring;

    private VisualComponentState _state;

    /// <summary>
    /// Created only when the assigned command is an auto-bind command, and disposed with the item.
    /// </summary>
    private ToolStripItemCommandStateHandler _stateHandler;

    private IApplication _application;

    private string _description;

    /// <summary>
    /// Backs only the explicit ICommandBarItem.Owner; unqualified this.Owner in the class still
    /// means the hosting ToolStrip.
    /// </summary>
    private ICommandBarItem _owner;

    #endregion

    #region Events

    [Category("Keyboard")]
    event EventHandler<KeyEventArgs> IFocusableCommandBarItem.KeyDown
    {
      add => Events.AddHandler(_keyDown, value);
      remove => Events.RemoveHandler(_keyDown, value);
    }

    [Category("Keyboard")]
    event EventHandler<KeyPressEventArgs> IFocusableCommandBarItem.KeyPress
    {
      add => this.Events.AddHandler(_keyPress, value);
      remove => this.Events.RemoveHandler(_keyPress, value);
    }

    [Category("Keyboard")]
    event EventHandler<KeyEventArgs> IFocusableCommandBarItem.KeyUp
    {
      add => Events.AddHandler(_keyUp, value);
      remove => Events.RemoveHandler(_keyUp, value);
    }

    /// <summary>
    /// A track bar has no checked state to toggle, so subscribing or unsubscribing throws.
    /// </summary>
    event EventHandler IVisualComponent.CheckedChanged
    {
      add => throw new NotSupportedException();
      remove => throw new NotSupportedException();
    }

    [Category("Property Changed")]
    public event EventHandler BehaviorOptionsChanged
    {
      add => this.Events.AddHandler(_behaviorOptionsChanged, value);
      remove => this.Events.RemoveHandler(_behaviorOptionsChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler StateChanged
    {
      add => this.Events.AddHandler(_stateChanged, value);
      remove => this.Events.RemoveHandler(_stateChanged, value);
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IApplication Application
    {
      get => _application;
      set => _application = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Description
    {
      get => _description;
      set => _description = value;
    }

    [Browsable(false)]
    public CommandBarItemType Type => CommandBarItemType.TrackBar;

    #endregion

    #region Interface Properties

    char IVisualComponent.Accelerator
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    VisualComponentBehavior IVisualComponent.BehaviorOptions
    {
      get => this.BehaviorOptions;
      set => this.BehaviorOptions = value;
    }

    bool IVisualComponent.Checked
    {
      // Derived from the Checked flag in State rather than stored, which is why the setter cannot
      // be supported.
      get => (this.State & VisualComponentState.Checked) != 0;
      set => throw new NotSupportedException();
    }

    ICommand ICommandBarItem.Command
    {
      get => this.CurrentCommand;
      set => this.CurrentCommand = value;
    }

    CommandBarItemDisplayStyle ICommandBarItem.DisplayStyle
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    string ICommandBarItem.GroupName
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    /// <summary>
    /// While Spring is on, size requests are ignored so GetPreferredSize keeps control of the size;
    /// otherwise AutoSize is turned off first so the explicit height is not overridden at the next
    /// layout.
    /// </summary>
    int ISizableCommandBarItem.Height
    {
      get => this.Height;
      set
      {
        if (!this._spring)
        {
          this.AutoSize = false;
          this.Height = value;
        }
      }
    }

    ICommandBarItems ICommandBarItemsHost.Items
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    string IVisualComponent.LargeImageName
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    ICommandBarItem ICommandBarItem.Owner
    {
      get => this._owner;
      set => this._owner = value;
    }

    Keys IVisualComponent.ShortcutKeys
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    Image IVisualComponent.SmallImage
    {
      get => this.Image;
      set => this.Image = value;
    }

    string IVisualComponent.SmallImageName
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    bool ISizableCommandBarItem.Spring
    {
      get => this._spring;
      set => this._spring = value;
    }

    VisualComponentState IVisualComponent.State
    {
      get => this.State;
      set => this.State = value;
    }

    int ITrackBarCommandBarItem.TickStyle
    {
      get => (int) this.TickStyle;
      // The int maps directly to the WinForms TickStyle values (0 None, 1 TopLeft, 2 BottomRight,
      // 3 Both); the cast does no range check.
      set => this.TickStyle = (System.Windows.Forms.TickStyle) value;
    }

    int IProgressBarCommandBarItem.Value
    {
      get => this.Value;
      // Repaints only on a real change: with Value already 5, assigning 5 skips both Invalidate
      // and the refresh of the hosting ToolStrip.
      set
      {
        if (this.Value != value)
        {
          this.Value = value;
          this.Invalidate();
          this.Owner.Refresh();
        }
      }
    }

    /// <summary>
    /// Same Spring rule as Height: with Spring on, assigning Width = 200 does nothing and the width
    /// still comes from GetPreferredSize.
    /// </summary>
    int ISizableCommandBarItem.Width
    {
      get => this.Width;
      set
      {
        if (!this._spring)
        {
          this.AutoSize = false;
          this.Width = value;
        }
      }
    }

    #endregion

    #region Protected Properties

    protected virtual VisualComponentBehavior BehaviorOptions
    {
      get => this._behaviorOptions;
      set
      {
        VisualComponentBehavior oldValue;

        // Compares against the current value, so assigning the same flags neither reapplies them
        // nor raises BehaviorOptionsChanged.
        oldValue = this.BehaviorOptions;
        if (oldValue != value)
        {
          this._behaviorOptions = value;

          this.OnBehaviorOptionsChanged(EventArgs.Empty);
        }
      }
    }

    protected ICommand CurrentCommand
    {
      get => this._command;
      set
      {
        this._command = value;

        // Replacing the command also replaces the state handler, and a command that is not
        // auto-bind leaves no handler at all.
        this._stateHandler = AutoBindExtensions.IsAutoBindCommand(value)
          ? new ToolStripItemCommandStateHandler(this, value)
          : null;
      }
    }

    protected virtual VisualComponentState State
    {
      get => this._state;
      set
      {
        VisualComponentState oldValue;

        // Same change check as BehaviorOptions: ApplyState and StateChanged run only when the
        // stored flags actually differ.
        oldValue = this.State;
        if (oldValue != value)
        {
          this._state = value;

          this.OnStateChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// With Spring on, the base preferred size and DefaultSize are both passed to ComputeItemWidth,
    /// which decides the width; otherwise the base size is used unchanged.
    /// </summary>
    public override Size GetPreferredSize(Size constrainingSize)
    {
      Size result;

      if (this._spring)
      {
        result = ToolStripItemExtensions.ComputeItemWidth(this, base.GetPreferredSize(constrainingSize),
          this.DefaultSize);
      }
      else
      {
        result = base.GetPreferredSize(constrainingSize);
      }

      return result;
    }

    /// <summary>
    /// The type and context arguments are not used; the item's state is extracted first and then
    /// the behavior options are applied to it.
    /// </summary>
    void IVisualComponent.Attach(CommandBarItemType type, object context)
    {
      ToolStripItemExtensions.ExtractState(this);
      ToolStripItemExtensions.ApplyBehaviorOptions(this);
    }

    void IVisualComponent.OnShow(object context)
    {
      // empty
    }

    #endregion

    #region Overrides

    protected override void Dispose(bool disposing)
    {
      // The handler is released only on an explicit dispose, and the field is cleared so a second
      // Dispose call skips it.
      if (disposing && this._stateHandler != null)
      {
        this._stateHandler.Dispose();
        this._stateHandler = null;
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Runs after the base update so ExtractState sees the new Available value; the Enabled and
    /// Visible overrides below follow the same pattern.
    /// </summary>
    protected override void OnAvailableChanged(EventArgs e)
    {
      base.OnAvailableChanged(e);
      ToolStripItemExtensions.ExtractState(this);
    }

    /// <summary>
    /// The options are applied to the item before handlers run, so subscribers see the item already
    /// updated.
    /// </summary>
    protected virtual void OnBehaviorOptionsChanged(EventArgs e)
    {
      ToolStripItemExtensions.ApplyBehaviorOptions(this);

      EventHandler handler = (EventHandler) this.Events[_behaviorOptionsChanged];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
      base.OnEnabledChanged(e);
      ToolStripItemExtensions.ExtractState(this);
    }

    protected virtual void OnStateChanged(EventArgs e)
    {
      // ApplyState runs before the StateChanged handlers, so they observe the item after the state
      // has been applied.
      ToolStripItemExtensions.ApplyState(this);

      EventHandler handler = (EventHandler) this.Events[_stateChanged];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// A text change goes through the state-changed path, so ApplyState runs and StateChanged is
    /// raised even though _state itself is unchanged.
    /// </summary>
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      this.OnStateChanged(e);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);
      ToolStripItemExtensions.ExtractState(this);
    }

    #endregion

    #region ITrackBarCommandBarItem Interface

    int ITrackBarCommandBarItem.TickFrequency
    {
      get => this.TickFrequency;
      set => this.TickFrequency = value;
    }

    #endregion

    #region IProgressBarCommandBarItem Interface

    int IProgressBarCommandBarItem.Maximum
    {
      get => this.Maximum;
      set => this.Maximum = value;
    }

    int IProgressBarCommandBarItem.Minimum
    {
      get => this.Minimum;
      set => this.Minimum = value;
    }

    /// <summary>
    /// Forwards to the base Click event so handlers attach to the underlying tool strip item.
    /// </summary>
    event EventHandler ICommandBarItem.Click
    {
      add => this.Click += value;
      remove => this.Click -= value;
    }

    string ICommandBarItem.Name
    {
      get => this.Name;
      set => this.Name = value;
    }

    event EventHandler IVisualComponent.EnabledChanged
    {
      add => this.EnabledChanged += value;
      remove => this.EnabledChanged -= value;
    }

    event EventHandler IVisualComponent.VisibleChanged
    {
      add => this.VisibleChanged += value;
      remove => this.VisibleChanged -= value;
    }

    object IVisualComponent.Tag
    {
      get => this.Tag;
      set => this.Tag = value;
    }

    string IVisualComponent.ToolTipText
    {
      get => this.ToolTipText;
      set => this.ToolTipText = value;
    }

    bool IVisualComponent.Visible
    {
      get => this.Visible;
      set => this.Visible = value;
    }

    #endregion

    #region IFocusableCommandBarItem Interface

    event EventHandler IFocusableCommandBarItem.Enter
    {
      add => this.Enter += value;
      remove => this.Enter -= value;
    }

    event EventHandler IFocusableCommandBarItem.GotFocus
    {
      add => this.GotFocus += value;
      remove => this.GotFocus -= value;
    }

    event EventHandler IFocusableCommandBarItem.Leave
    {
      add => this.Leave += value;
      remove => this.Leave -= value;
    }

    event EventHandler IFocusableCommandBarItem.LostFocus
    {
      add => this.LostFocus += value;
      remove => this.LostFocus -= value;
    }

    /// <summary>
    /// Forwards to the base Focus so callers holding only the interface can move focus into the
    /// hosted control.
    /// </summary>
    void IFocusableCommandBarItem.Focus()
    {
      this.Focus();
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Raises the interface KeyDown event; it is reached only through TrackBar_KeyDown, which
    /// subscribes to the hosted control in the constructor.
    /// </summary>
    protected virtual void OnKeyDown(KeyEventArgs e)
    {
      EventHandler<KeyEventArgs> handler = (EventHandler<KeyEventArgs>) this.Events[_keyDown];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnKeyPress(KeyPressEventArgs e)
    {
      EventHandler<KeyPressEventArgs> handler = (EventHandler<KeyPressEventArgs>) this.Events[_keyPress];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnKeyUp(KeyEventArgs e)
    {
      EventHandler<KeyEventArgs> handler = (EventHandler<KeyEventArgs>) this.Events[_keyUp];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Converts the WinForms key arguments, raises OnKeyDown, and copies SuppressKeyPress and
    /// Handled back, so a subscriber can stop the track bar from acting on the key.
    /// </summary>
    private void TrackBar_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      KeyEventArgs args;

      args = new KeyEventArgs(e.KeyData);
      this.OnKeyDown(args);

      e.SuppressKeyPress = args.SuppressKeyPress;
      e.Handled = args.Handled;
    }

    /// <summary>
    /// Only Handled is copied back here, because KeyPressEventArgs has no SuppressKeyPress.
    /// </summary>
    private void TrackBar_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
      KeyPressEventArgs args;

      args = new KeyPressEventArgs(e.KeyChar);
      this.OnKeyPress(args);

      e.Handled = args.Handled;
    }

    /// <summary>
    /// Mirrors TrackBar_KeyDown for key release, copying both result flags back to the WinForms
    /// arguments.
    /// </summary>
    private void TrackBar_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      KeyEventArgs args;

      args = new KeyEventArgs(e.KeyData);
      this.OnKeyUp(args);

      e.SuppressKeyPress = args.SuppressKeyPress;
      e.Handled = args.Handled;
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Hooks the hosted TrackBar control's key events once at construction; without these
    /// subscriptions the interface KeyDown, KeyPress and KeyUp events would never fire.
    /// </summary>
    public TrackBarCommandItem()
    {
      this.TrackBar.KeyPress += this.TrackBar_KeyPress;
      this.TrackBar.KeyDown += this.TrackBar_KeyDown;
      this.TrackBar.KeyUp += this.TrackBar_KeyUp;
    }

    #endregion
  }
}
