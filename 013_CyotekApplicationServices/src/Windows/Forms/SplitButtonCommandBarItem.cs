/*
 * Adapts a WinForms split button to the command bar item interfaces, so that a command can be
 * bound to it and its drop-down can be filled from a command bar item collection. Visual state and
 * behavior options live in private fields. Changing either runs the matching On...Changed method,
 * which passes the item to ToolStripItemExtensions and then raises the public change event.
 * WinForms enabled, visible and availability changes go the other way and pass the item to
 * ExtractState. Clicking the button part runs the bound command through CommandItemExecutor.
 * Opening the drop-down first passes the child collection to ApplicationActions.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
  internal class SplitButtonCommandBarItem : ToolStripSplitButton, ICommandBarItem
  {
    #region  Static Fields 

    /// <summary>
    /// Keys into the component's Events list; one static key per event lets every instance store
    /// its handlers without a delegate field of its own.
    /// </summary>
    private static readonly object EventStateChanged = new object();

    private static readonly object EventBehaviorOptionsChanged = new object();

    #endregion Static Fields

    #region  Instance Fields 

    private VisualComponentBehavior _behaviorOptions;

    /// <summary>
    /// The command run on a button click; it is set only through BoundCommand, so the state handler
    /// below is kept in step with it.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    private ICommand _command;

    private ICommandBarItems _commandBarItems;

    private VisualComponentState _state;

    /// <summary>
    /// Created by the BoundCommand setter only for commands that IsAutoBindCommand accepts, and
    /// disposed in Dispose.
    /// </summary>
    private ToolStripItemCommandStateHandler _stateHandler;

    #endregion Instance Fields

    #region  Constructors 

    public SplitButtonCommandBarItem()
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
        this.Events.AddHandler(SplitButtonCommandBarItem.EventBehaviorOptionsChanged, value);
      }
      remove
      {
        this.Events.RemoveHandler(SplitButtonCommandBarItem.EventBehaviorOptionsChanged, value);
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
        this.Events.AddHandler(SplitButtonCommandBarItem.EventStateChanged, value);
      }
      remove
      {
        this.Events.RemoveHandler(SplitButtonCommandBarItem.EventStateChanged, value);
      }
    }

    #endregion Events

    #region  Public Properties 

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IApplication Application { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Description { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string GroupName { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ICommandBarItems Items
    {
      get
      {
        // Created on first read, wrapping the split button's own DropDownItems with this item as
        // owner, so callers reach the real drop-down list. A value assigned through the setter
        // replaces it and is returned from then on.
        if (this._commandBarItems == null)
        {
          this._commandBarItems = new CommandToolStripMenuItems(this.Application, this.DropDownItems, this);
        }

        return this._commandBarItems;
      }

      set
      {
        this._commandBarItems = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string SmallImageName { get; set; }

    #endregion Public Properties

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
        // The equality guard means that assigning the current value applies nothing and raises no
        // event.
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

        // Each assignment replaces the handler reference: an auto-bind command gets a new handler
        // built from this item and the command, while anything else, including null, leaves none.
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
        // Example: if State already equals the assigned flags, nothing runs. Any other value is
        // stored before OnStateChanged is called, so ApplyState reads the new value.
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
      // Attach ignores both arguments and works only from the item itself, calling ExtractState
      // before ApplyBehaviorOptions.
      ToolStripItemExtensions.ExtractState(this);
      ToolStripItemExtensions.ApplyBehaviorOptions(this);
    }

    void IVisualComponent.OnShow(object menuItem)
    {
      // NOOP
    }

    protected override void Dispose(bool disposing)
    {
      // The state handler is released only on the explicit dispose path. The field is nulled so
      // that a second Dispose call does not dispose it again.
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

      // Runs after the base has raised AvailableChanged, so ExtractState sees the new value; the
      // Enabled and Visible overrides follow the same order.
      ToolStripItemExtensions.ExtractState(this);
    }

    protected virtual void OnBehaviorOptionsChanged(EventArgs e)
    {
      // ApplyBehaviorOptions runs before subscribers are called, so BehaviorOptionsChanged
      // handlers see the options already applied.
      ToolStripItemExtensions.ApplyBehaviorOptions(this);

      EventHandler handler = (EventHandler)this.Events[SplitButtonCommandBarItem.EventBehaviorOptionsChanged];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnButtonClick(EventArgs e)
    {
      base.OnButtonClick(e);

      // Runs after base.OnButtonClick has raised ButtonClick, so those subscribers fire before the
      // bound command. Only a click on the button part reaches here, not one on the drop-down
      // arrow.
      CommandItemExecutor.ExecuteIfEnabled(this, this.BoundCommand, CommandSource.CommandBar);
    }

    protected override void OnDropDownShow(EventArgs e)
    {
      // Called before the base shows the drop-down, so the items are handled first. It passes the
      // backing field, which stays null until Items has been read or assigned.
      ApplicationActions.ShowCommandBarItems(this, this._commandBarItems);
      base.OnDropDownShow(e);
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
      base.OnEnabledChanged(e);

      ToolStripItemExtensions.ExtractState(this);
    }

    protected virtual void OnStateChanged(EventArgs e)
    {
      ToolStripItemExtensions.ApplyState(this);

      EventHandler handler = (EventHandler)this.Events[SplitButtonCommandBarItem.EventStateChanged];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      // A text change reapplies the state and raises StateChanged even though State itself has not
      // changed.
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

    #region ICommandBarItem Members

    [Browsable(false)]
    public CommandBarItemType Type
    {
      // Fixed value: a split button always reports itself as a drop-down button.
      get { return CommandBarItemType.DropDownButton; }
    }

    #endregion

    #region IVisualComponent Members

    char IVisualComponent.Accelerator
    {
      // Accelerator, Checked, CheckedChanged, LargeImageName and ShortcutKeys are not available on
      // this item; any access throws NotSupportedException.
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
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    ICommand ICommandBarItem.Command
    {
      get { return this.BoundCommand; }
      set { this.BoundCommand = value; }
    }

    CommandBarItemDisplayStyle ICommandBarItem.DisplayStyle
    {
      // These are plain numeric casts between the two display style enums, so their members must
      // keep matching values.
      get { return (CommandBarItemDisplayStyle)this.DisplayStyle; }
      set { this.DisplayStyle = (ToolStripItemDisplayStyle)value; }
    }

    event EventHandler IVisualComponent.CheckedChanged
    {
      add { throw new NotSupportedException(); }
      remove { throw new NotSupportedException(); }
    }

    string IVisualComponent.LargeImageName
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    /// <summary>
    /// An explicit auto-property, separate from the inherited ToolStripItem.Owner that holds the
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
      // SmallImage maps straight onto the ToolStripItem Image.
      get { return this.Image; }
      set { this.Image = value; }
    }

    VisualComponentState IVisualComponent.State
    {
      get { return this.State; }
      set { this.State = value; }
    }
    #endregion
  }
}
