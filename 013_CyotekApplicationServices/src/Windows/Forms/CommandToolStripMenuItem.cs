/*
 * Adapts a ToolStripMenuItem to ICommandBarItem so commands, state and child items can be managed
 * through the command bar interfaces. Unlike the label and separator items, it supports checking,
 * shortcut keys, display style and a lazily created child collection over DropDownItems. A click
 * runs the base handlers and then executes the bound command through CommandItemExecutor. Checking
 * an item that has a GroupName and an Owner clears the Checked flag on its same-group siblings,
 * giving radio-style menus. The protected State and BehaviorOptions setters route changes through
 * ToolStripItemExtensions before raising their events.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms
{
    internal class CommandToolStripMenuItem : ToolStripMenuItem, ICommandBarItem
    {
        #region Instance Fields

        /// <summary>
        /// Backing value for BehaviorOptions; write it only through the property so the options get
        /// applied.
        /// </summary>
        private VisualComponentBehavior _behaviorOptions;
        private ICommand _command;
        /// <summary>
        /// Child collection, created on the first read of Items unless one has been assigned.
        /// </summary>
        private ICommandBarItems _items;
        private VisualComponentState _state;
        /// <summary>
        /// Exists only while the current command passes IsAutoBindCommand; disposed with the item.
        /// </summary>
        private ToolStripItemCommandStateHandler _stateHandler;
        private IApplication _application;
        private string _description;
        /// <summary>
        /// Items whose GroupName matches this one, ignoring case, are unchecked when this item
        /// becomes checked.
        /// </summary>
        private string _groupName;
        private string _smallImageName;
        /// <summary>
        /// Parent item; OnCheckedChanged searches this owner's Items for same-group siblings.
        /// </summary>
        private ICommandBarItem _owner;

        #endregion

        #region Events

        /// <summary>
        /// Event key into the per-item Events list; a single static instance per class is enough.
        /// </summary>
        private static readonly object BehaviorOptionsChangedEvent = new object();

        #endregion

        #region Events

        private static readonly object StateChangedEvent = new object();

        #endregion

        #region Events

        /// <summary>
        /// Stored in the inherited Events list; OnBehaviorOptionsChanged raises it after the
        /// options have been applied.
        /// </summary>
        [Category("Property Changed")]
        public event System.EventHandler BehaviorOptionsChanged
        {
            add { this.Events.AddHandler(BehaviorOptionsChangedEvent, value); }
            remove { this.Events.RemoveHandler(BehaviorOptionsChangedEvent, value); }
        }

        [Category("Property Changed")]
        public event System.EventHandler StateChanged
        {
            add { this.Events.AddHandler(StateChangedEvent, value); }
            remove { this.Events.RemoveHandler(StateChangedEvent, value); }
        }

        #endregion

        #region Interfaces

        #region ICommandBarItem

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IApplication Application
        {
            get { return _application; }
            set { _application = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string GroupName
        {
            get { return _groupName; }
            set { _groupName = value; }
        }

        /// <summary>
        /// On first read, wraps DropDownItems in a CommandToolStripMenuItems with this item as
        /// owner, using whatever Application holds at that moment. Later reads return the same
        /// collection until Items is assigned again.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICommandBarItems Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new CommandToolStripMenuItems(this.Application, this.DropDownItems, this);
                }

                return _items;
            }
            set { _items = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SmallImageName
        {
            get { return _smallImageName; }
            set { _smallImageName = value; }
        }

        /// <summary>
        /// Always Menu for this class.
        /// </summary>
        [Browsable(false)]
        public CommandBarItemType Type
        {
            get { return CommandBarItemType.Menu; }
        }

        #region IVisualComponent

        char IVisualComponent.Accelerator
        { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }

        VisualComponentBehavior IVisualComponent.BehaviorOptions
        { get { return this.BehaviorOptions; } set { this.BehaviorOptions = value; } }

        ICommand ICommandBarItem.Command
        { get { return this.ActiveCommand; } set { this.ActiveCommand = value; } }

        /// <summary>
        /// Casts between the two enums by underlying number, so each CommandBarItemDisplayStyle
        /// value maps to the ToolStripItemDisplayStyle with the same numeric value.
        /// </summary>
        CommandBarItemDisplayStyle ICommandBarItem.DisplayStyle
        { get { return (CommandBarItemDisplayStyle)this.DisplayStyle; } set { this.DisplayStyle = (ToolStripItemDisplayStyle)value; } }

        string IVisualComponent.LargeImageName
        { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }

        ICommandBarItem ICommandBarItem.Owner { get { return _owner; } set { _owner = value; } }

        /// <summary>
        /// Passed straight through to the ToolStripMenuItem ShortcutKeys property.
        /// </summary>
        Keys IVisualComponent.ShortcutKeys
        { get { return this.ShortcutKeys; } set { this.ShortcutKeys = value; } }

        Image IVisualComponent.SmallImage
        { get { return this.Image; } set { this.Image = value; } }

        VisualComponentState IVisualComponent.State
        { get { return this.State; } set { this.State = value; } }

        #endregion

        #endregion

        #region ToolStripMenuItem

        /// <summary>
        /// Unlike the label and separator items, Checked maps directly to
        /// ToolStripMenuItem.Checked, so setting it triggers OnCheckedChanged.
        /// </summary>
        bool IVisualComponent.Checked { get { return this.Checked; } set { this.Checked = value; } }

        object IVisualComponent.Tag { get { return this.Tag; } set { this.Tag = value; } }

        string IVisualComponent.ToolTipText { get { return this.ToolTipText; } set { this.ToolTipText = value; } }

        bool IVisualComponent.Visible { get { return this.Visible; } set { this.Visible = value; } }

        #endregion

        #region ToolStripItem

        /// <summary>
        /// Forwards to the ToolStripItem Click event; OnClick executes the command after these
        /// handlers run.
        /// </summary>
        event System.EventHandler ICommandBarItem.Click { add { this.Click += value; } remove { this.Click -= value; } }

        string ICommandBarItem.Name { get { return this.Name; } set { this.Name = value; } }

        #endregion

        #region IVisualComponent

        #region IVisualComponent

        event System.EventHandler IVisualComponent.CheckedChanged { add { this.CheckedChanged += value; } remove { this.CheckedChanged -= value; } }

        event System.EventHandler IVisualComponent.EnabledChanged { add { this.EnabledChanged += value; } remove { this.EnabledChanged -= value; } }

        event System.EventHandler IVisualComponent.VisibleChanged { add { this.VisibleChanged += value; } remove { this.VisibleChanged -= value; } }

        #endregion

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Only a differing value is stored and triggers OnBehaviorOptionsChanged.
        /// </summary>
        protected virtual VisualComponentBehavior BehaviorOptions
        {
            get { return _behaviorOptions; }
            set
            {
                if (this.BehaviorOptions != value)
                {
                    _behaviorOptions = value;
                    OnBehaviorOptionsChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Drops the old handler reference, stores the new command, and builds a new
        /// ToolStripItemCommandStateHandler only when IsAutoBindCommand accepts the value.
        /// </summary>
        protected ICommand ActiveCommand
        {
            get { return _command; }
            set
            {
                _stateHandler = null;
                _command = value;

                if (AutoBindExtensions.IsAutoBindCommand(value))
                {
                    _stateHandler = new ToolStripItemCommandStateHandler(this, value);
                }
            }
        }

        /// <summary>
        /// Assigning the current value is a no-op; any other value runs OnStateChanged.
        /// </summary>
        protected virtual VisualComponentState State
        {
            get { return _state; }
            set
            {
                if (this.State != value)
                {
                    _state = value;
                    this.OnStateChanged(System.EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Methods

        #endregion

        #region Interfaces

        #region ICommandBarItem

        /// <summary>
        /// Ignores both arguments. It extracts the current state first and then applies the
        /// behavior options.
        /// </summary>
        void IVisualComponent.Attach(CommandBarItemType type, object data)
        {
            ToolStripItemExtensions.ExtractState(this);
            ToolStripItemExtensions.ApplyBehaviorOptions(this);
        }

        void IVisualComponent.OnShow(object data)
        {
        }

        #endregion

        #region IVisualComponent

        #endregion

        #region IDisposable

        /// <summary>
        /// Disposes and clears the state handler only when disposing is true, then lets the base
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _stateHandler?.Dispose();
                _stateHandler = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #endregion

        #region Event Invocators

        /// <summary>
        /// The base handler runs before ExtractState, as it does for the enabled and visible
        /// overrides.
        /// </summary>
        protected override void OnAvailableChanged(System.EventArgs e)
        {
            base.OnAvailableChanged(e);
            ToolStripItemExtensions.ExtractState(this);
        }

        protected virtual void OnBehaviorOptionsChanged(System.EventArgs e)
        {
            ToolStripItemExtensions.ApplyBehaviorOptions(this);

            System.EventHandler handler = (System.EventHandler)this.Events[BehaviorOptionsChangedEvent];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The group check runs only when all three conditions hold: the item is now checked, it
        /// has a non-empty GroupName, and it has an Owner. For example, if checked items "Small"
        /// and "Large" both use group "size", checking "Large" removes the Checked flag from
        /// "Small"'s State. The base CheckedChanged is raised last, after siblings have been
        /// updated.
        /// </summary>
        protected override void OnCheckedChanged(System.EventArgs e)
        {
            ToolStripItemExtensions.ExtractState(this);

            if (this.Checked && !string.IsNullOrEmpty(this.GroupName) && ((ICommandBarItem)this).Owner != null)
            {
                // Compares by reference to skip this item, and matches group names ordinally
                // ignoring case, so "Size" and "SIZE" form one group. Siblings are unchecked
                // through their State, which runs their own state-changed path.
                foreach (ICommandBarItem item in ((ICommandBarItemsHost)((ICommandBarItem)this).Owner).Items.Where(other => string.Equals(this.GroupName, other.GroupName, System.StringComparison.OrdinalIgnoreCase) && other != this))
                {
                    ((IVisualComponent)item).State &= ~VisualComponentState.Checked;
                }
            }

            base.OnCheckedChanged(e);
        }

        /// <summary>
        /// Click subscribers run first, then the active command is executed with Menu as the
        /// source; ExecuteIfEnabled receives the item, so an enabled check applies.
        /// </summary>
        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            CommandItemExecutor.ExecuteIfEnabled(this, this.ActiveCommand, CommandSource.Menu);
        }

        /// <summary>
        /// Passes the _items field rather than the Items property, so the value is null until Items
        /// has been read or assigned. This runs before the base shows the drop-down.
        /// </summary>
        protected override void OnDropDownShow(System.EventArgs e)
        {
            ApplicationActions.ShowCommandBarItems(this, _items);
            base.OnDropDownShow(e);
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);
            ToolStripItemExtensions.ExtractState(this);
        }

        /// <summary>
        /// Applies the state to the item before notifying subscribers.
        /// </summary>
        protected virtual void OnStateChanged(System.EventArgs e)
        {
            ToolStripItemExtensions.ApplyState(this);

            System.EventHandler handler = (System.EventHandler)this.Events[StateChangedEvent];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// A text change re-runs the state path, so ApplyState is called and StateChanged fires
        /// even though State itself did not change.
        /// </summary>
        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);

            this.OnStateChanged(e);
        }

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            ToolStripItemExtensions.ExtractState(this);
        }

        #endregion Event Invocators
    }
}
