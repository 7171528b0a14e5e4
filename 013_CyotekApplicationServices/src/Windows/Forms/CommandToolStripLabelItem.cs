/*
 * Wraps a tool strip label so the command bar system can drive it through ICommandBarItem and
 * IVisualComponent. Callers set Command, State and BehaviorOptions through the interfaces. The
 * protected properties raise notifications only when the value really changes, and the invocators
 * then pass the item to ToolStripItemExtensions before telling subscribers. Enabled, visible and
 * available changes on the underlying ToolStripItem run the base handler and then call
 * ExtractState, while a text change re-runs the state-changed path. Members a label cannot
 * support, such as shortcut keys, group names or child items, throw NotSupportedException, so
 * callers cannot assume every interface member works on every item type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms
{
    internal class CommandToolStripLabelItem : System.Windows.Forms.ToolStripLabel, ICommandBarItem
    {
        #region Instance Fields

        /// <summary>
        /// Backing value for BehaviorOptions; write it only through the property so
        /// ApplyBehaviorOptions runs on every real change.
        /// </summary>
        private VisualComponentBehavior _behaviorOptions;

        /// <summary>
        /// Command set through ICommandBarItem.Command; ActiveCommand decides whether a state
        /// handler is built for it.
        /// </summary>
        private ICommand _command;

        /// <summary>
        /// Backing value for State; the Checked flag in it is also what IVisualComponent.Checked
        /// reports.
        /// </summary>
        private VisualComponentState _state;

        /// <summary>
        /// Present only while the current command passes IsAutoBindCommand; disposed together with
        /// this item.
        /// </summary>
        private ToolStripItemCommandStateHandler _stateHandler;

        private IApplication _application;
        private string _description;
        /// <summary>
        /// Parent item assigned by the command bar system; this class only stores and returns it.
        /// </summary>
        private ICommandBarItem _owner;

        #endregion

        #region Events

        /// <summary>
        /// Key into the component's Events list. A single static instance per class is enough
        /// because each item has its own list.
        /// </summary>
        private static readonly object BehaviorOptionsChangedEvent = new object();

        #endregion

        #region Events

        private static readonly object StateChangedEvent = new object();

        #endregion

        #region Events

        /// <summary>
        /// Handlers live in the inherited Events list rather than in a delegate field, and
        /// OnBehaviorOptionsChanged looks them up by key.
        /// </summary>
        [Category("Property Changed")]
        public event EventHandler BehaviorOptionsChanged
        {
            add { this.Events.AddHandler(BehaviorOptionsChangedEvent, value); }
            remove { this.Events.RemoveHandler(BehaviorOptionsChangedEvent, value); }
        }

        [Category("Property Changed")]
        public event EventHandler StateChanged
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
        /// Fixed to Label whatever the item contains, so code that switches on Type can rely on it.
        /// </summary>
        [Browsable(false)]
        public CommandBarItemType Type
        {
            get { return CommandBarItemType.Label; }
        }

        #region IVisualComponent

        /// <summary>
        /// Unsupported members throw on get as well as on set, so a caller reading one from a label
        /// fails instead of receiving a default.
        /// </summary>
        char IVisualComponent.Accelerator { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

        VisualComponentBehavior IVisualComponent.BehaviorOptions { get { return this.BehaviorOptions; } set { this.BehaviorOptions = value; } }

        /// <summary>
        /// Read from the Checked flag in State, so a State that includes Checked reads true.
        /// Setting it throws; change State instead.
        /// </summary>
        bool IVisualComponent.Checked { get { return (this.State & VisualComponentState.Checked) != 0; } set { throw new NotSupportedException(); } }

        event EventHandler IVisualComponent.CheckedChanged { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }

        /// <summary>
        /// Reads and writes go through ActiveCommand, so assigning here also rebuilds the state
        /// handler.
        /// </summary>
        ICommand ICommandBarItem.Command { get { return this.ActiveCommand; } set { this.ActiveCommand = value; } }

        CommandBarItemDisplayStyle ICommandBarItem.DisplayStyle { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

        string ICommandBarItem.GroupName { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

        #region ICommandBarItemHost

        /// <summary>
        /// A label has no child items, and even reading Items throws.
        /// </summary>
        ICommandBarItems ICommandBarItemsHost.Items { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

        #endregion

        string IVisualComponent.LargeImageName { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

        ICommandBarItem ICommandBarItem.Owner { get { return _owner; } set { _owner = value; } }

        Keys IVisualComponent.ShortcutKeys { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

        /// <summary>
        /// Maps straight onto the ToolStripItem Image property.
        /// </summary>
        Image IVisualComponent.SmallImage { get { return this.Image; } set { this.Image = value; } }

        string IVisualComponent.SmallImageName { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

        VisualComponentState IVisualComponent.State { get { return this.State; } set { this.State = value; } }

        #endregion

        #region ToolStripItem

        event EventHandler ICommandBarItem.Click { add { this.Click += value; } remove { this.Click -= value; } }

        string ICommandBarItem.Name { get { return this.Name; } set { this.Name = value; } }

        event EventHandler IVisualComponent.EnabledChanged { add { this.EnabledChanged += value; } remove { this.EnabledChanged -= value; } }

        event EventHandler IVisualComponent.VisibleChanged { add { this.VisibleChanged += value; } remove { this.VisibleChanged -= value; } }

        object IVisualComponent.Tag { get { return this.Tag; } set { this.Tag = value; } }

        string IVisualComponent.ToolTipText { get { return this.ToolTipText; } set { this.ToolTipText = value; } }

        bool IVisualComponent.Visible { get { return this.Visible; } set { this.Visible = value; } }

        #endregion

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Compares with the current value first, so assigning the same options twice calls
        /// OnBehaviorOptionsChanged only once.
        /// </summary>
        protected virtual VisualComponentBehavior BehaviorOptions
        {
            get { return _behaviorOptions; }
            set
            {
                if (this.BehaviorOptions != value)
                {
                    _behaviorOptions = value;
                    OnBehaviorOptionsChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Each assignment drops the current state handler reference before storing the new
        /// command. A fresh ToolStripItemCommandStateHandler bound to this item is built only when
        /// IsAutoBindCommand accepts the new value; otherwise the item keeps no handler.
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
        /// Equality check first: setting an unchanged State raises nothing, while any different
        /// value runs OnStateChanged and so ApplyState.
        /// </summary>
        protected virtual VisualComponentState State
        {
            get { return _state; }
            set
            {
                if (this.State != value)
                {
                    _state = value;
                    OnStateChanged(EventArgs.Empty);
                }
            }
        }
        #endregion

        #region Methods

        #endregion

        #region Interfaces

        #region ICommandBarItem

        /// <summary>
        /// Ignores type and data. It reads the item's current state with ExtractState first and
        /// then applies the behavior options, in that order.
        /// </summary>
        void IVisualComponent.Attach(CommandBarItemType type, object data)
        {
            ToolStripItemExtensions.ExtractState(this);
            ToolStripItemExtensions.ApplyBehaviorOptions(this);
        }

        /// <summary>
        /// A label needs no preparation before it is shown.
        /// </summary>
        void IVisualComponent.OnShow(object data)
        {
        }

        #endregion

        #region IVisualComponent

        #endregion

        #region IDisposable

        /// <summary>
        /// The state handler is disposed and cleared only on explicit disposal (disposing true),
        /// before the base ToolStripLabel releases its own resources.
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
        /// The base runs first, so subscribers see the change before ExtractState is called.
        /// Enabled and visible changes follow the same order.
        /// </summary>
        protected override void OnAvailableChanged(EventArgs e)
        {
            base.OnAvailableChanged(e);
            ToolStripItemExtensions.ExtractState(this);
        }

        /// <summary>
        /// ApplyBehaviorOptions runs before BehaviorOptionsChanged is raised, so handlers see the
        /// options already applied.
        /// </summary>
        protected virtual void OnBehaviorOptionsChanged(EventArgs e)
        {
            ToolStripItemExtensions.ApplyBehaviorOptions(this);

            EventHandler handler = (EventHandler)this.Events[BehaviorOptionsChangedEvent];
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
        /// ApplyState runs before subscribers are told, so StateChanged handlers observe the item
        /// after the state has been pushed onto it.
        /// </summary>
        protected virtual void OnStateChanged(EventArgs e)
        {
            ToolStripItemExtensions.ApplyState(this);

            EventHandler handler = (EventHandler)this.Events[StateChangedEvent];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// A text change leaves State untouched but still runs OnStateChanged, so ApplyState runs
        /// again. For example, changing Text from "Ready" to "Busy" raises TextChanged and then
        /// StateChanged.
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

        #endregion Event Invocators
    }
}
