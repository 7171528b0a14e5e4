/*
 * Adapts a WinForms status strip label to the command bar item interfaces, keeping a bound
 * command, a visual state and behavior options. State and behavior changes flow out through the
 * On...Changed methods, which pass the item to ToolStripItemExtensions before raising the public
 * events. WinForms enabled, visible and availability changes flow back through ExtractState.
 * Attach sets Enabled and Visible directly from the stored State flags. Many interface members,
 * including child items, display style, group name and most input-related properties, throw
 * NotSupportedException, so a caller must not touch them on this item.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
  internal class StatusLabelCommandBarItem : ToolStripStatusLabel, ICommandBarItem
  {
    #region  Static Fields 

    /// <summary>
    /// Keys into the component's Events list; each event has one static key shared by all
    /// instances, while each instance keeps its own handler list.
    /// </summary>
    private static readonly object EventStateChanged = new object();

    private static readonly object EventBehaviorOptionsChanged = new object();

    #endregion Static Fields

    #region  Instance Fields 

    private VisualComponentBehavior _behaviorOptions;

    /// <summary>
    /// The bound command; it is assigned only through BoundCommand, so the state handler is kept in
    /// step with it.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    private ICommand _command;

    private VisualComponentState _state;

    /// <summary>
    /// Present only while the bound command passes IsAutoBindCommand, and released in Dispose.
    /// </summary>
    private ToolStripItemCommandStateHandler _stateHandler;

    #endregion Instance Fields

    #region  Constructors 

    public StatusLabelCommandBarItem()
    {
    }

    #endregion Constructors

    #region  Events 

    /// <summary>
    /// Occurs when the <see cref="BehaviorOptions" /> property value changes.
    /// </summary>
    [Category(@"Property Changed")]
    public event EventHandler BehaviorOptionsChanged
    {
      add
      {
        this.Events.AddHandler(StatusLabelCommandBarItem.EventBehaviorOptionsChanged, value);
      }
      remove
      {
        this.Events.RemoveHandler(StatusLabelCommandBarItem.EventBehaviorOptionsChanged, value);
      }
    }

    /// <summary>
    /// Occurs when the <see cref="State" /> property value changes.
    /// </summary>
    [Category(@"Property Changed")]
    public event EventHandler StateChanged
    {
      add
      {
        this.Events.AddHandler(StatusLabelCommandBarItem.EventStateChanged, value);
      }
      remove
      {
        this.Events.RemoveHandler(StatusLabelCommandBarItem.EventStateChanged, value);
      }
    }

    #endregion Events

    #region  Protected Properties 

    /// <summary>
    /// Gets or sets the behavior options.
    /// </summary>
    protected virtual VisualComponentBehavior BehaviorOptions
    {
      get
      {
        return this._behaviorOptions;
      }
      set
      {
        // Assigning the current value is a no-op: no options are applied and no event is raised.
        if (this.BehaviorOptions != value)
        {
          this._behaviorOptions = value;
          this.OnBehaviorOptionsChanged(EventArgs.Empty);
        }
      }
    }

    protected ICommand BoundCommand
    {
      get
      {
        return this._command;
      }
      set
      {
        this._command = value;

        // Every assignment replaces the handler reference: an auto-bind command gets a new handler
        // built from this label and the command, while any other value, including null, leaves
        // none.
        if (AutoBindExtensions.IsAutoBindCommand(value))
        {
          this._stateHandler = new ToolStripItemCommandStateHandler(this, value);
        }
        else
        {
          this._stateHandler = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the state.
    /// </summary>
    protected virtual VisualComponentState State
    {
      get
      {
        return this._state;
      }
      set
      {
        // Example: setting State to the value it already holds does nothing. Otherwise the field
        // is stored before OnStateChanged runs, so ApplyState works from the new flags.
        if (this.State != value)
        {
          this._state = value;
          this.OnStateChanged(EventArgs.Empty);
        }
      }
    }

    #endregion Protected Properties

    #region  Methods 

    void IVisualComponent.Attach(CommandBarItemType itemType, object nativeObject)
    {
      // Example: with State holding Visible but not Enabled, the label ends up disabled and shown.
      // An assignment that changes Enabled or Visible runs the matching override below, which
      // passes the item to ExtractState.
      this.Enabled = (this.State & VisualComponentState.Enabled) != 0;
      this.Visible = (this.State & VisualComponentState.Visible) != 0;
      // Behavior options are applied only after Enabled and Visible have been set from State.
      ToolStripItemExtensions.ApplyBehaviorOptions(this);
    }

    void IVisualComponent.OnShow(object menuItem)
    {
      // NOOP
    }

    protected override void Dispose(bool disposing)
    {
      // The state handler is disposed only when called through Dispose(), and the field is cleared
      // so that it is never disposed twice.
      if (disposing)
      {
        if (this._stateHandler != null)
        {
          this._stateHandler.Dispose();
          this._stateHandler = null;
        }
      }

      base.Dispose(disposing);
    }

    protected override void OnAvailableChanged(EventArgs e)
    {
      base.OnAvailableChanged(e);

      // The base raises AvailableChanged first, so ExtractState runs against the new value.
      ToolStripItemExtensions.ExtractState(this);
    }

    /// <summary>
    /// Raises the <see cref="E:BehaviorOptionsChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnBehaviorOptionsChanged(EventArgs e)
    {
      // Options are applied before subscribers are called, so handlers observe the applied result.
      ToolStripItemExtensions.ApplyBehaviorOptions(this);

      EventHandler handler = (EventHandler)this.Events[StatusLabelCommandBarItem.EventBehaviorOptionsChanged];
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

    /// <summary>
    /// Raises the <see cref="E:StateChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnStateChanged(EventArgs e)
    {
      // ApplyState runs before StateChanged subscribers are called.
      ToolStripItemExtensions.ApplyState(this);

      EventHandler handler = (EventHandler)this.Events[StatusLabelCommandBarItem.EventStateChanged];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      // Text changes are routed through OnStateChanged, so the state is reapplied and StateChanged
      // is raised even though State is unchanged.
      this.OnStateChanged(e);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);

      ToolStripItemExtensions.ExtractState(this);
    }

    #endregion Methods

    #region ICommandBarItem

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

    #endregion

    #region IApplicationComponent Members

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IApplication Application { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Description { get; set; }

    #endregion

    #region ICommandBarItem Members

    [Browsable(false)]
    public CommandBarItemType Type
    {
      // Fixed value: the label always reports itself as a flush status strip item.
      get { return CommandBarItemType.FlushStatusStripItem; }
    }

    #endregion

    #region IVisualComponent Members

    char IVisualComponent.Accelerator
    {
      // Accelerator cannot be read or set on this item; both accessors throw.
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    VisualComponentBehavior IVisualComponent.BehaviorOptions
    {
      get { return this.BehaviorOptions; }
      set { this.BehaviorOptions = value; }
    }

    bool IVisualComponent.Checked
    {
      // Checked is effectively read-only here: the getter tests the Checked flag of State, so a
      // State that includes Checked gives true, while the setter throws.
      get { return (this.State & VisualComponentState.Checked) != 0; }
      set { throw new NotSupportedException(); }
    }

    event EventHandler IVisualComponent.CheckedChanged
    {
      add { throw new NotSupportedException(); }
      remove { throw new NotSupportedException(); }
    }

    ICommand ICommandBarItem.Command
    {
      get { return this.BoundCommand; }
      set { this.BoundCommand = value; }
    }

    CommandBarItemDisplayStyle ICommandBarItem.DisplayStyle
    {
      // DisplayStyle and GroupName are not exposed through the interface on this item; both
      // accessors of each throw.
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    string ICommandBarItem.GroupName
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    string IVisualComponent.LargeImageName
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    /// <summary>
    /// An explicit auto-property, distinct from the inherited ToolStripItem.Owner that holds the
    /// hosting ToolStrip.
    /// </summary>
    ICommandBarItem ICommandBarItem.Owner { get; set; }

    Keys IVisualComponent.ShortcutKeys
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    Image IVisualComponent.SmallImage
    {
      // SmallImage reads and writes the label's Image directly, while SmallImageName below throws.
      get { return this.Image; }
      set { this.Image = value; }
    }

    string IVisualComponent.SmallImageName
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    VisualComponentState IVisualComponent.State
    {
      get { return this.State; }
      set { this.State = value; }
    }
    #endregion

    #region  ICommandBarItemsHost Interface 

    ICommandBarItems ICommandBarItemsHost.Items
    {
      // The label hosts no child items, so the collection can be neither read nor assigned.
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    #endregion ICommandBarItemsHost Interface
  }
}
