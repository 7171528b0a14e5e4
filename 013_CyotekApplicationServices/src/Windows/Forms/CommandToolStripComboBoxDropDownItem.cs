/*
 * Represents one entry of a combo box drop-down in the command-bar system, keeping only a name,
 * text, tooltip, tag, owner, application and behavior options. Nearly every other ICommandBarItem
 * and IVisualComponent member is implemented explicitly to throw NotSupportedException.
 * BehaviorOptions, Attach and OnShow are the only interface-only members that work, and the last
 * two do nothing. Its two events live in a lazily created EventHandlerList keyed by static
 * objects, and a real change to BehaviorOptions raises BehaviorOptionsChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class CommandToolStripComboBoxDropDownItem : ICommandBarItem, ICommandBarItemsHost
  {
    #region Fields

    /// <summary>
    /// Static keys into _events; because they are distinct object instances, both events can share
    /// one list without colliding.
    /// </summary>
    private static readonly object _behaviorOptionChanged = new object();

    private static readonly object _stateChanged = new object();

    private IApplication _application;

    /// <summary>
    /// Backing value for BehaviorOptions; holds the enum default until first set.
    /// </summary>
    private VisualComponentBehavior _behavior;

    /// <summary>
    /// Created on first access through Events rather than at construction.
    /// </summary>
    private EventHandlerList _events;

    private string _name;

    private ICommandBarItem _owner;

    private object _tag;

    private string _text;

    private string _toolTipText;

    #endregion

    #region Public Events

    [Category("Property Changed")]
    public event EventHandler BehaviorOptionsChanged
    {
      // Adding a handler creates the list through Events if none exists yet.
      add { this.Events.AddHandler(_behaviorOptionChanged, value); }
      remove
      {
        EventHandlerList events;

        events = this.Events;
        if (events != null) events.RemoveHandler(_behaviorOptionChanged, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler StateChanged
    {
      add { this.Events.AddHandler(_stateChanged, value); }
      remove
      {
        EventHandlerList events;

        events = this.Events;
        if (events != null) events.RemoveHandler(_stateChanged, value);
      }
    }

    /// <summary>
    /// The item keeps no checked, enabled or visible state, so subscribing to these change events
    /// throws NotSupportedException.
    /// </summary>
    event EventHandler IVisualComponent.CheckedChanged
    {
      add
      {
        throw new NotSupportedException();
      }
      remove
      {
        throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Adding or removing a Click handler through ICommandBarItem also throws.
    /// </summary>
    event EventHandler ICommandBarItem.Click
    {
      add
      {
        throw new NotSupportedException();
      }
      remove
      {
        throw new NotSupportedException();
      }
    }

    event EventHandler IVisualComponent.EnabledChanged
    {
      add
      {
        throw new NotSupportedException();
      }
      remove
      {
        throw new NotSupportedException();
      }
    }

    event EventHandler IVisualComponent.VisibleChanged
    {
      add
      {
        throw new NotSupportedException();
      }
      remove
      {
        throw new NotSupportedException();
      }
    }

    #endregion

    #region Public Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IApplication Application
    {
      get { return _application; }
      set { _application = value; }
    }

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    /// <summary>
    /// Plain stored reference; setting Owner does not add this item to the owner's items.
    /// </summary>
    public ICommandBarItem Owner
    {
      get { return _owner; }
      set { _owner = value; }
    }

    [DefaultValue(null)]
    [TypeConverter(typeof(StringConverter))]
    public object Tag
    {
      get { return _tag; }
      set { _tag = value; }
    }

    public string Text
    {
      get { return _text; }
      set { _text = value; }
    }

    public string ToolTipText
    {
      get { return _toolTipText; }
      set { _toolTipText = value; }
    }

    /// <summary>
    /// Reports DropDownList whatever type value was used when the item was created.
    /// </summary>
    [Browsable(false)]
    public CommandBarItemType Type
    {
      get { return CommandBarItemType.DropDownList; }
    }

    #endregion

    #region ICommandBarItem

    char IVisualComponent.Accelerator
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Forwards to the protected virtual BehaviorOptions so subclass overrides also apply through
    /// the interface.
    /// </summary>
    VisualComponentBehavior IVisualComponent.BehaviorOptions
    {
      get { return this.BehaviorOptions; }
      set { this.BehaviorOptions = value; }
    }

    bool IVisualComponent.Checked
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    ICommand ICommandBarItem.Command
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    string ICommandBarItem.Description
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    CommandBarItemDisplayStyle ICommandBarItem.DisplayStyle
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    bool IVisualComponent.Enabled
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    string ICommandBarItem.GroupName
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Has no nested items; unlike the strips, this host throws even when its items are read.
    /// </summary>
    ICommandBarItems ICommandBarItemsHost.Items
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    string IVisualComponent.LargeImageName
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    Keys IVisualComponent.ShortcutKeys
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    Image IVisualComponent.SmallImage
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    string IVisualComponent.SmallImageName
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    VisualComponentState IVisualComponent.State
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    bool IVisualComponent.Visible
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Attach and OnShow do nothing, so attach and show passes over this item complete without
    /// throwing.
    /// </summary>
    void IVisualComponent.Attach(CommandBarItemType itemType, object item)
    {
    }

    void IVisualComponent.OnShow(object dropDownInstance)
    {
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Stores the value and raises BehaviorOptionsChanged only on an actual change; setting the
    /// same flags twice in a row raises the event once.
    /// </summary>
    protected virtual VisualComponentBehavior BehaviorOptions
    {
      get { return _behavior; }
      set
      {
        VisualComponentBehavior oldValue;
        VisualComponentBehavior newValue;

        // Reads through the virtual getter, so an overriding getter decides what counts as
        // unchanged.
        oldValue = this.BehaviorOptions;
        newValue = value;

        if (oldValue != newValue)
        {
          _behavior = value;
          this.OnBehaviorOptionsChanged(System.EventArgs.Empty);
        }
      }
    }

    protected EventHandlerList Events
    {
      // An instance that never gains a subscriber never allocates the list.
      get { return _events ?? (_events = new EventHandlerList()); }
    }

    #endregion

    #region Protected Methods

    protected virtual void OnBehaviorOptionsChanged(System.EventArgs e)
    {
      EventHandler eventHandler;

      // The EventHandlerList indexer yields null for a key with no handlers, hence the check
      // before invoking.
      eventHandler = (EventHandler)this.Events[_behaviorOptionChanged];
      if (eventHandler != null) eventHandler(this, e);
    }

    protected virtual void OnStateChanged(System.EventArgs e)
    {
      EventHandler eventHandler;

      // Same lookup keyed by _stateChanged; with no subscribers nothing is invoked.
      eventHandler = (EventHandler)this.Events[_stateChanged];
      if (eventHandler != null) eventHandler(this, e);
    }

    #endregion
  }
}
