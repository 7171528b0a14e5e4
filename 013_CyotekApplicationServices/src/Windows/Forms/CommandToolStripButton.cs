/*
 * Builds a toolbar button that ties a ToolStripButton to the application's command model. It keeps
 * a VisualComponentState and a VisualComponentBehavior of its own. Changes to these are pushed
 * onto the button through ToolStripItemExtensions.ApplyState and ApplyBehaviorOptions. Changes
 * made directly to the button (checked, enabled, visible, available) are read back through
 * ExtractState. Binding an auto-bind command creates a ToolStripItemCommandStateHandler, which is
 * disposed with the button. A click runs any subscribed handlers and then the bound command.
 * Checking a button that has a group name unchecks the other items in its owner that share that
 * name.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  internal class CommandToolStripButton : ToolStripButton, ICommandBarItem, IApplicationComponent, IVisualComponent, ICommandBarItemsHost
  {
    #region  Events

    /// <summary>
    /// Both custom events are stored in the inherited Events list under static keys, so a button
    /// keeps no per-event field. Handlers are invoked from OnBehaviorOptionsChanged and
    /// OnStateChanged.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler BehaviorOptionsChanged
    {
      add
      {
        this.Events.AddHandler(BehaviorOptionsChangedEvent, value);
      }
      remove
      {
        this.Events.RemoveHandler(BehaviorOptionsChangedEvent, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler StateChanged
    {
      add
      {
        this.Events.AddHandler(StateChangedEvent, value);
      }
      remove
      {
        this.Events.RemoveHandler(StateChangedEvent, value);
      }
    }

    #endregion

    #region  Fields

    /// <summary>
    /// Only the identity of these two objects matters; each one is the lookup key for its event in
    /// Events.
    /// </summary>
    private static readonly object BehaviorOptionsChangedEvent = new object();

    private static readonly object StateChangedEvent = new object();

    private IApplication _application;

    private VisualComponentBehavior _behaviorOptions;

    private ICommand _command;

    private string _description;

    private string _groupName;

    /// <summary>
    /// Set through ICommandBarItem.Owner; OnCheckedChanged casts it to ICommandBarItemsHost to find
    /// the other items in the same group.
    /// </summary>
    private ICommandBarItem _owner;

    private VisualComponentState _state;

    private ToolStripItemCommandStateHandler _stateHandler;

    private string _valueMemberName;

    #endregion

    #region  Properties

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IApplication Application
    {
      get { return _application; }
      set { _application = value; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string GroupName
    {
      get { return _groupName; }
      set { _groupName = value; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string SmallImageName
    {
      // SmallImageName only stores the string in _valueMemberName; it does not load or change
      // Image.
      get { return _valueMemberName; }
      set { _valueMemberName = value; }
    }

    [Browsable(false)]
    public CommandBarItemType Type
    {
      get { return CommandBarItemType.Button; }
    }

    /// <summary>
    /// Accelerator, Items, LargeImageName and ShortcutKeys throw NotSupportedException on both get
    /// and set, so callers working through the interfaces must not touch them on a button.
    /// </summary>
    char IVisualComponent.Accelerator
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    VisualComponentBehavior IVisualComponent.BehaviorOptions
    {
      get { return this.BehaviorOptions; }
      set { this.BehaviorOptions = value; }
    }

    ICommand ICommandBarItem.Command
    {
      get { return this.CommandBinding; }
      set { this.CommandBinding = value; }
    }

    CommandBarItemDisplayStyle ICommandBarItem.DisplayStyle
    {
      // Both casts convert by numeric value, so the two display-style enums must keep matching
      // underlying values.
      get { return (CommandBarItemDisplayStyle)this.DisplayStyle; }
      set { this.DisplayStyle = (ToolStripItemDisplayStyle)value; }
    }

    ICommandBarItems ICommandBarItemsHost.Items
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    string IVisualComponent.LargeImageName
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    ICommandBarItem ICommandBarItem.Owner
    {
      get { return _owner; }
      set { _owner = value; }
    }

    Keys IVisualComponent.ShortcutKeys
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    System.Drawing.Image IVisualComponent.SmallImage
    {
      get { return this.Image; }
      set { this.Image = value; }
    }

    VisualComponentState IVisualComponent.State
    {
      get { return this.State; }
      set { this.State = value; }
    }

    protected virtual VisualComponentBehavior BehaviorOptions
    {
      get { return _behaviorOptions; }
      set
      {
        // ApplyBehaviorOptions runs and the event fires only when the value actually changes;
        // assigning the same value again does nothing.
        if (this.BehaviorOptions != value)
        {
          _behaviorOptions = value;
          this.OnBehaviorOptionsChanged(EventArgs.Empty);
        }
      }
    }

    protected ICommand CommandBinding
    {
      get { return _command; }
      set
      {
        // The stored handler reference is cleared first, so rebinding to a command that is not
        // auto-bind, or to null, leaves the button with no state handler. An auto-bind command
        // gets a new handler tied to this button.
        _stateHandler = null;

        _command = value;

        if (AutoBindExtensions.IsAutoBindCommand(value))
        {
          _stateHandler = new ToolStripItemCommandStateHandler(this, value);
        }
      }
    }

    protected virtual VisualComponentState State
    {
      get { return _state; }
      set
      {
        if (this.State != value)
        {
          _state = value;
          this.OnStateChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region  Methods

    void IVisualComponent.Attach(CommandBarItemType type, object owner)
    {
      // Both arguments are ignored. State is first synced from the button's current properties,
      // and then the behavior options are reapplied.
      ToolStripItemExtensions.ExtractState(this);
      ToolStripItemExtensions.ApplyBehaviorOptions(this);
    }

    void IVisualComponent.OnShow(object sender)
    {
    }

    protected override void Dispose(bool disposing)
    {
      // The state handler is disposed only on explicit disposal; it is nulled so a second Dispose
      // call skips it.
      if (disposing && _stateHandler != null)
      {
        _stateHandler.Dispose();
        _stateHandler = null;
      }

      base.Dispose(disposing);
    }

    protected override void OnAvailableChanged(EventArgs e)
    {
      base.OnAvailableChanged(e);

      ToolStripItemExtensions.ExtractState(this);
    }

    protected virtual void OnBehaviorOptionsChanged(EventArgs e)
    {
      ToolStripItemExtensions.ApplyBehaviorOptions(this);

      EventHandler eventHandler = (EventHandler)this.Events[BehaviorOptionsChangedEvent];

      if (eventHandler == null)
      {
        return;
      }

      eventHandler(this, e);
    }

    protected override void OnCheckedChanged(EventArgs e)
    {
      // ExtractState and the clearing of other group members both run before base.OnCheckedChanged
      // raises CheckedChanged, so handlers already see the whole group updated.
      ToolStripItemExtensions.ExtractState(this);

      if (this.Checked)
      {
        if (!string.IsNullOrEmpty(this.GroupName))
        {
          if (((ICommandBarItem)this).Owner != null)
          {
            // Matching ignores case and skips this button by reference. For example, checking one
            // of two buttons in group "align" clears only the Checked flag on the other one, and
            // keeps its Enabled and Visible flags.
            foreach (ICommandBarItem item in ((ICommandBarItemsHost)((ICommandBarItem)this).Owner).Items.Where(command => (string.Equals(this.GroupName, command.GroupName, StringComparison.OrdinalIgnoreCase)) && (!ReferenceEquals(command, this))))
            {
              VisualComponentState state = item.State;
              state &= ~VisualComponentState.Checked;

              item.State = state;
            }
          }
        }
      }

      base.OnCheckedChanged(e);
    }

    protected override void OnClick(EventArgs e)
    {
      base.OnClick(e);

      // Click handlers run first through base.OnClick, and only then is the bound command executed
      // through ExecuteIfEnabled, with CommandSource.CommandBar as the source.
      CommandItemExecutor.ExecuteIfEnabled(this, this.CommandBinding, CommandSource.CommandBar);
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
      base.OnEnabledChanged(e);

      ToolStripItemExtensions.ExtractState(this);
    }

    protected virtual void OnStateChanged(EventArgs e)
    {
      // ApplyState updates the button before listeners are told, so StateChanged handlers see the
      // new appearance.
      ToolStripItemExtensions.ApplyState(this);

      EventHandler eventHandler = (EventHandler)this.Events[StateChangedEvent];

      if (eventHandler == null)
      {
        return;
      }

      eventHandler(this, e);
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      // A text change goes through OnStateChanged, so ApplyState reruns and StateChanged fires
      // even though _state has not changed.
      this.OnStateChanged(e);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);

      ToolStripItemExtensions.ExtractState(this);
    }

    #endregion

    #region Explicit Interface Methods

    /// <summary>
    /// These explicit interface members forward straight to the inherited ToolStripItem members, so
    /// interface subscribers share the button's own events.
    /// </summary>
    event EventHandler ICommandBarItem.Click
    {
      add { this.Click += value; }
      remove { this.Click -= value; }
    }

    string ICommandBarItem.Name
    {
      get { return this.Name; }
      set { this.Name = value; }
    }

    event EventHandler IVisualComponent.CheckedChanged
    {
      add { this.CheckedChanged += value; }
      remove { this.CheckedChanged -= value; }
    }

    event EventHandler IVisualComponent.EnabledChanged
    {
      add { this.EnabledChanged += value; }
      remove { this.EnabledChanged -= value; }
    }

    event EventHandler IVisualComponent.VisibleChanged
    {
      add { this.VisibleChanged += value; }
      remove { this.VisibleChanged -= value; }
    }

    bool IVisualComponent.Checked
    {
      get { return this.Checked; }
      set { this.Checked = value; }
    }

    object IVisualComponent.Tag
    {
      get { return this.Tag; }
      set { this.Tag = value; }
    }

    string IVisualComponent.ToolTipText
    {
      get { return this.ToolTipText; }
      set { this.ToolTipText = value; }
    }

    bool IVisualComponent.Visible
    {
      get { return this.Visible; }
      set { this.Visible = value; }
    }

    #endregion
  }
}
