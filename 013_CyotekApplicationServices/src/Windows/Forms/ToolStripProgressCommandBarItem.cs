/*
 * Adapts a WinForms status strip progress bar to the command bar interfaces, adding a progress
 * range and value, and sizing that either follows a spring flag or takes an explicit width and
 * height. It keeps a bound command, a visual state and behavior options. It pushes changes out
 * through ToolStripItemExtensions before raising its change events. It passes the item to
 * ExtractState when WinForms enabled, visible or availability changes. Setting Value invalidates
 * the bar and refreshes its hosting ToolStrip. While spring is on, the preferred size comes from
 * ComputeItemWidth and explicit width and height assignments are ignored.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
  internal class ToolStripProgressCommandBarItem : ToolStripProgressBar, IProgressBarCommandBarItem, ISizableCommandBarItem
  {
    #region  Static Fields 

    /// <summary>
    /// Static keys into the per-instance Events list, one for each public change event.
    /// </summary>
    private static readonly object EventStateChanged = new object();

    private static readonly object EventBehaviorOptionsChanged = new object();

    #endregion Static Fields

    #region  Instance Fields 

    private VisualComponentBehavior _behaviorOptions;

    /// <summary>
    /// The bound command; it is set only via BoundCommand, which also rebuilds the state handler.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    private ICommand _command;

    /// <summary>
    /// When true, GetPreferredSize goes through ComputeItemWidth and the ISizableCommandBarItem
    /// width and height setters do nothing.
    /// </summary>
    private bool _spring;

    private VisualComponentState _state;

    /// <summary>
    /// Exists only for auto-bind commands, and is disposed with the item.
    /// </summary>
    private ToolStripItemCommandStateHandler _stateHandler;

    #endregion Instance Fields

    #region  Constructors 

    public ToolStripProgressCommandBarItem()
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
        this.Events.AddHandler(ToolStripProgressCommandBarItem.EventBehaviorOptionsChanged, value);
      }
      remove
      {
        this.Events.RemoveHandler(ToolStripProgressCommandBarItem.EventBehaviorOptionsChanged, value);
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
        this.Events.AddHandler(ToolStripProgressCommandBarItem.EventStateChanged, value);
      }
      remove
      {
        this.Events.RemoveHandler(ToolStripProgressCommandBarItem.EventStateChanged, value);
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
        // The equality guard means that reassigning the same options applies nothing and raises no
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

        // Every assignment replaces the handler reference: an auto-bind command gets a new handler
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
        // Example: setting the current state again does nothing. A different value is stored
        // first, so ApplyState inside OnStateChanged reads it.
        if (this.State != value)
        {
          this._state = value;
          this.OnStateChanged(EventArgs.Empty);
        }
      }
    }

    #endregion Protected Properties

    #region  Public Properties 

    public override Size GetPreferredSize(Size constrainingSize)
    {
      Size result;

      // With spring off, the base preferred size is returned unchanged. With it on, the base size
      // and DefaultSize are both handed to ComputeItemWidth, and its result is returned as is.
      if (this._spring)
      {
        result = ToolStripItemExtensions.ComputeItemWidth(this, base.GetPreferredSize(constrainingSize), this.DefaultSize);
      }
      else
      {
        result = base.GetPreferredSize(constrainingSize);
      }

      return result;
    }

    #endregion Public Properties

    #region  Methods 

    void IVisualComponent.Attach(CommandBarItemType itemType, object nativeObject)
    {
      // Attach ignores both arguments and calls ExtractState before ApplyBehaviorOptions.
      ToolStripItemExtensions.ExtractState(this);
      ToolStripItemExtensions.ApplyBehaviorOptions(this);
    }

    void IVisualComponent.OnShow(object menuItem)
    {
      // NOOP
    }

    protected override void Dispose(bool disposing)
    {
      // The state handler is disposed only on the explicit dispose path, and the field is cleared
      // so that a repeated Dispose leaves it alone.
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

      // The base raises AvailableChanged first, so ExtractState reads the updated value; the
      // Enabled and Visible overrides keep the same order.
      ToolStripItemExtensions.ExtractState(this);
    }

    /// <summary>
    /// Raises the <see cref="E:BehaviorOptionsChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnBehaviorOptionsChanged(EventArgs e)
    {
      // Options are applied before subscribers run, so BehaviorOptionsChanged handlers see the
      // applied result.
      ToolStripItemExtensions.ApplyBehaviorOptions(this);

      EventHandler handler = (EventHandler)this.Events[ToolStripProgressCommandBarItem.EventBehaviorOptionsChanged];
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

      EventHandler handler = (EventHandler)this.Events[ToolStripProgressCommandBarItem.EventStateChanged];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      // A text change reapplies the state and raises StateChanged although State itself is
      // unchanged.
      this.OnStateChanged(e);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);

      ToolStripItemExtensions.ExtractState(this);
    }

    #endregion Methods

    #region IProgressBarCommandBarItem Members

    int IProgressBarCommandBarItem.Maximum
    {
      // Minimum and Maximum pass straight through to the ToolStripProgressBar.
      get { return this.Maximum; }
      set { this.Maximum = value; }
    }

    int IProgressBarCommandBarItem.Minimum
    {
      get { return this.Minimum; }
      set { this.Minimum = value; }
    }

    int IProgressBarCommandBarItem.Value
    {
      get { return this.Value; }
      set
      {
        // Repeated assignments of the same value are skipped, so an unchanged step causes no
        // repaint.
        if (this.Value != value)
        {
          // ProgressBar rejects a value outside Minimum to Maximum with
          // ArgumentOutOfRangeException, which happens before any repaint.
          this.Value = value;

          this.Invalidate();
          // Owner here is the inherited ToolStripItem.Owner, the hosting ToolStrip, not the
          // explicit ICommandBarItem.Owner, so the item must already be on a strip. Refresh
          // repaints at once rather than waiting for the next paint from the message loop.
          this.Owner.Refresh();
        }
      }
    }

    #endregion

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
      // Fixed value: the progress bar always reports itself as a flush status strip item.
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
      // The getter tests the Checked flag of State, so a State that includes Checked gives true;
      // assigning Checked throws.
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
      // DisplayStyle and GroupName are not available through the interface on this item; both
      // accessors of each throw.
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    string ICommandBarItem.GroupName
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    int ISizableCommandBarItem.Height
    {
      get { return this.Height; }
      set
      {
        // While spring is on, the assignment is dropped. Otherwise AutoSize is turned off first so
        // that layout does not replace the explicit height with the preferred size.
        if (!this._spring)
        {
          this.AutoSize = false;
          this.Height = value;
        }
      }
    }

    string IVisualComponent.LargeImageName
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    /// <summary>
    /// An explicit auto-property, separate from the inherited ToolStripItem.Owner that the Value
    /// setter refreshes.
    /// </summary>
    ICommandBarItem ICommandBarItem.Owner { get; set; }

    Keys IVisualComponent.ShortcutKeys
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    Image IVisualComponent.SmallImage
    {
      // SmallImage maps straight onto the ToolStripItem Image, while SmallImageName below throws.
      get { return this.Image; }
      set { this.Image = value; }
    }

    string IVisualComponent.SmallImageName
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    bool ISizableCommandBarItem.Spring
    {
      get { return this._spring; }
      set
      {
        // Setting Spring does not change AutoSize or the current size by itself; it only affects
        // later GetPreferredSize calls and width and height assignments.
        this._spring = value;
      }
    }

    VisualComponentState IVisualComponent.State
    {
      get { return this.State; }
      set { this.State = value; }
    }

    int ISizableCommandBarItem.Width
    {
      get { return this.Width; }
      set
      {
        // Example: with spring off, assigning 200 turns AutoSize off and fixes the bar at 200
        // pixels wide. With spring on, the same assignment is ignored.
        if (!this._spring)
        {
          this.AutoSize = false;
          this.Width = value;
        }
      }
    }
    #endregion

    #region  ICommandBarItemsHost Interface 

    ICommandBarItems ICommandBarItemsHost.Items
    {
      // The progress bar hosts no child items, so the collection can be neither read nor assigned.
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    #endregion ICommandBarItemsHost Interface
  }
}
