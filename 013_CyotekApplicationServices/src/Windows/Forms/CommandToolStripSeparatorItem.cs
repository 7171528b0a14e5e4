/*
 * Wraps a tool strip separator so it can sit in a command bar collection as an ICommandBarItem. It
 * stores a command, application, description and owner but never executes the command, and it
 * creates no state handler. State and BehaviorOptions changes go through ToolStripItemExtensions
 * before their events are raised. Enabled, visible and available changes pull state back with
 * ExtractState. Most text, image-name, grouping and keyboard members throw NotSupportedException,
 * while Items returns null instead of throwing.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms
{
    internal class CommandToolStripSeparatorItem : ToolStripSeparator, ICommandBarItem
    {
        #region Instance Fields

        /// <summary>
        /// Backing value for BehaviorOptions, changed only through the property.
        /// </summary>
        private VisualComponentBehavior _behaviorOptions;

        /// <summary>
        /// Backing value for State; its Checked flag is what IVisualComponent.Checked reports.
        /// </summary>
        private VisualComponentState _state;

        private IApplication _application;
        private string _description;
        /// <summary>
        /// Only stored and returned. Nothing in this class reads it to run anything, and no state
        /// handler is bound to it.
        /// </summary>
        private ICommand _command;
        private ICommandBarItem _owner;

        #endregion

        #region Events

        /// <summary>
        /// Static key into each item's own Events list.
        /// </summary>
        private static readonly object BehaviorOptionsChangedEvent = new object();

        #endregion

        #region Events

        private static readonly object StateChangedEvent = new object();

        #endregion

        #region Events

        /// <summary>
        /// Raised from OnBehaviorOptionsChanged after ApplyBehaviorOptions has run.
        /// </summary>
        [Category("Property Changed")]
        public event System.EventHandler BehaviorOptionsChanged
        {
            add { this.Events.AddHandler(BehaviorOptionsChangedEvent, value); }
            remove { this.Events.RemoveHandler(BehaviorOptionsChangedEvent, value); }
        }

        /// <summary>
        /// Raised from OnStateChanged after ApplyState has run.
        /// </summary>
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

        /// <summary>
        /// Always reports Separator, so type checks can find separators without testing the class.
        /// </summary>
        [Browsable(false)]
        public CommandBarItemType Type
        {
            get { return CommandBarItemType.Separator; }
        }

        #region IVisualComponent

        /// <summary>
        /// Unsupported members throw on read as well as write, so callers must check Type before
        /// touching them.
        /// </summary>
        char IVisualComponent.Accelerator { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }

        VisualComponentBehavior IVisualComponent.BehaviorOptions { get { return this.BehaviorOptions; } set { this.BehaviorOptions = value; } }

        /// <summary>
        /// Derived from the Checked flag in State: a State containing Checked reads true. Setting
        /// it throws.
        /// </summary>
        bool IVisualComponent.Checked { get { return (this.State & VisualComponentState.Checked) != 0; } set { throw new System.NotSupportedException(); } }

        event System.EventHandler IVisualComponent.CheckedChanged { add { throw new System.NotSupportedException(); } remove { throw new System.NotSupportedException(); } }

        /// <summary>
        /// Plain storage, unlike the label and menu items, where assignment goes through
        /// ActiveCommand.
        /// </summary>
        ICommand ICommandBarItem.Command { get { return _command; } set { _command = value; } }

        CommandBarItemDisplayStyle ICommandBarItem.DisplayStyle { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }

        string ICommandBarItem.GroupName { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }

        #region ICommandBarItemHost

        /// <summary>
        /// Reading Items returns null, so code that walks child collections can treat a separator
        /// as having none. Assigning still throws.
        /// </summary>
        ICommandBarItems ICommandBarItemsHost.Items { get { return null; } set { throw new System.NotSupportedException(); } }

        #endregion

        string IVisualComponent.LargeImageName { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }

        ICommandBarItem ICommandBarItem.Owner { get { return _owner; } set { _owner = value; } }

        Keys IVisualComponent.ShortcutKeys { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }

        /// <summary>
        /// Maps onto the base Image property.
        /// </summary>
        Image IVisualComponent.SmallImage { get { return this.Image; } set { this.Image = value; } }

        string IVisualComponent.SmallImageName { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }

        VisualComponentState IVisualComponent.State { get { return this.State; } set { this.State = value; } }

        #endregion

        #region ToolStripItem

        event System.EventHandler ICommandBarItem.Click { add { this.Click += value; } remove { this.Click -= value; } }

        string ICommandBarItem.Name { get { return this.Name; } set { this.Name = value; } }

        #endregion

        #region IVisualComponent

        #region IVisualComponent

        event System.EventHandler IVisualComponent.EnabledChanged { add { this.EnabledChanged += value; } remove { this.EnabledChanged -= value; } }

        event System.EventHandler IVisualComponent.VisibleChanged { add { this.VisibleChanged += value; } remove { this.VisibleChanged -= value; } }

        object IVisualComponent.Tag { get { return this.Tag; } set { this.Tag = value; } }

        string IVisualComponent.ToolTipText { get { return this.ToolTipText; } set { this.ToolTipText = value; } }

        bool IVisualComponent.Visible { get { return this.Visible; } set { this.Visible = value; } }

        #endregion

        #endregion

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Stores and notifies only when the value differs from the current one.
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
        /// Same change check as BehaviorOptions: an equal State raises nothing.
        /// </summary>
        protected virtual VisualComponentState State
        {
            get { return _state; }
            set
            {
                if (this.State != value)
                {
                    _state = value;
                    OnStateChanged(System.EventArgs.Empty);
                }
            }
        }


        #endregion

        #region Methods

        #endregion

        #region Interfaces

        #region ICommandBarItem

        /// <summary>
        /// Ignores type and data. It extracts state first and then applies behavior options.
        /// </summary>
        void IVisualComponent.Attach(CommandBarItemType type, object data)
        {
            ToolStripItemExtensions.ExtractState(this);
            ToolStripItemExtensions.ApplyBehaviorOptions(this);
        }

        /// <summary>
        /// A separator needs no preparation before it is shown.
        /// </summary>
        void IVisualComponent.OnShow(object data)
        {
        }

        #endregion

        #region IVisualComponent

        #endregion

        #endregion

        #region Event Invocators
        /// <summary>
        /// Base handler first, then ExtractState; the enabled and visible overrides use the same
        /// order.
        /// </summary>
        protected override void OnAvailableChanged(System.EventArgs e)
        {
            base.OnAvailableChanged(e);
            ToolStripItemExtensions.ExtractState(this);
        }

        /// <summary>
        /// Applies the options to the item before subscribers are called.
        /// </summary>
        protected virtual void OnBehaviorOptionsChanged(System.EventArgs e)
        {
            ToolStripItemExtensions.ApplyBehaviorOptions(this);

            System.EventHandler handler = (System.EventHandler)this.Events[BehaviorOptionsChangedEvent];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);
            ToolStripItemExtensions.ExtractState(this);
        }

        /// <summary>
        /// ApplyState runs first, so StateChanged handlers see the item already updated.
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

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            ToolStripItemExtensions.ExtractState(this);
        }

        #endregion Event Invocators
    }
}
