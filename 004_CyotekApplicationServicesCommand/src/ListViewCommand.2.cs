using System;
using System.ComponentModel;
using System.Media;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Commands
{
  /// <summary>
  /// Represents an abstract command which operates around a ListView
  /// </summary>
  /// <typeparam name="T">The type of <see cref="ListViewItem"/> this command should operate on. For example, if you specify <see cref="ListViewItem"/> as type, then this command will allow selections of any kind of ListViewItem. If you specify MyCustomListViewItem, then this command will only operate around instances of that type.</typeparam>
  /// <seealso cref="Cyotek.ApplicationServices.CommandBase" />
  [AutoLoad(false),
   AllowMultiple]
  public abstract class ListViewCommand<T> : CommandBase where T : ListViewItem
  {
    #region Instance Fields

    private ContextBehaviours _behavior;
    private ListView _listView;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ListViewCommand{T}"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="control">The control.</param>
    /// <param name="behaviour">The behaviour.</param>
    protected ListViewCommand(string name, ListView control, ContextBehaviours behaviour)
      : base(name)
    {
      this._listView = control;
      this._behavior = behaviour;

      // The constructor assigns fields directly instead of using the properties, so neither
      // changed event fires during construction; hooking here applies the initial behaviour.
      this.HookListView();
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets or sets the behavior of this command.
    /// </summary>
    /// <value>The behavior.</value>
    public ContextBehaviours Behavior
    {
      get { return this._behavior; }
      set
      {
        // No equality check, so assigning the same value still rehooks the list view and raises
        // BehaviorChanged.
        this._behavior = value;
        this.OnBehaviorChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Gets or sets the control this command is associated with.
    /// </summary>
    /// <value>The list view.</value>
    public ListView ListView
    {
      get { return this._listView; }
      protected set
      {
        // Detach from the old control before replacing it, so a control that is no longer ours
        // cannot keep toggling Enabled.
        if (this._listView != null)
        {
          this._listView.SelectedIndexChanged -= this.control_SelectedIndexChanged;
        }

        this._listView = value;
        this.OnListViewChanged(EventArgs.Empty);
      }
    }

    #endregion

    #region Instance Events

    /// <summary>
    /// Raised when the <see cref="Behavior"/> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler BehaviorChanged
    {
      add { this.Events.AddHandler(EventBehaviorChanged, value); }
      remove { this.Events.RemoveHandler(EventBehaviorChanged, value); }
    }

    /// <summary>
    /// Raised when the <see cref="ListView"/> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ListViewChanged
    {
      add { this.Events.AddHandler(EventListViewChanged, value); }
      remove { this.Events.RemoveHandler(EventListViewChanged, value); }
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="ListViewCommand{T}"/> object and optionally releases the managed resources.
    /// </summary>
    public override void Dispose()
    {
      // Unhook so the list view does not keep this command alive or call it after disposal.
      if (this._listView != null)
      {
        this._listView.SelectedIndexChanged -= this.control_SelectedIndexChanged;
      }

      base.Dispose();
    }

    /// <summary>
    /// Executes the current command.
    /// </summary>
    /// <param name="commandSource">Specifies the source that is executing the command.</param>
    /// <param name="arguments">Commands parameters</param>
    public sealed override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      ListView listView;

      // With no arguments the associated ListView is used; otherwise the first argument must be a
      // ListView or an ArgumentException is thrown.
      if (arguments.Length == 0)
      {
        listView = this.ListView;
      }
      else if (arguments[0] is ListView)
      {
        listView = (ListView)arguments[0];
      }
      else
      {
        throw new ArgumentException("No ListView was found or specified.", "arguments");
      }

      this.Execute(listView);
    }

    /// <summary>
    /// Executes the specified command using the given list view.
    /// </summary>
    /// <param name="listView">The list view.</param>
    protected virtual void Execute(ListView listView)
    {
      // Without MultipleSelection only the focused item is used, and it must be of type T; a
      // focused item of another type beeps like no item.
      if ((this.Behavior & ContextBehaviours.MultipleSelection) == 0)
      {
        T item = listView.FocusedItem as T;

        if (item == null)
        {
          SystemSounds.Beep.Play();
        }
        else
        {
          this.Execute(item);
        }
      }
      else
      {
        ListView.SelectedListViewItemCollection selectedItems = listView.SelectedItems;
        int count = 0;

        // The first pass counts matching items so the array can be sized exactly; items not of
        // type T are skipped.
        foreach (var item in selectedItems)
        {
          if (item is T)
          {
            count++;
          }
        }

        // Beep when no selected item is a T, so Execute(T[]) never receives an empty array.
        if (count == 0)
        {
          SystemSounds.Beep.Play();
        }
        else
        {
          T[] items = new T[count];
          int i = 0;

          foreach (var item in selectedItems)
          {
            if (item is T)
            {
              items[i++] = (T)item;
            }
          }

          this.Execute(items);
        }
      }
    }

    /// <summary>
    /// Executes this command against the given item.
    /// </summary>
    /// <param name="item">The item.</param>
    protected virtual void Execute(T item)
    {
    }

    /// <summary>
    /// Executes this command against the given items.
    /// </summary>
    /// <param name="items">The items.</param>
    protected virtual void Execute(T[] items)
    {
    }

    /// <summary>
    /// Raises the <see cref="BehaviorChanged"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected virtual void OnBehaviorChanged(EventArgs e)
    {
      // Rehook because the new behaviour may add or drop the need to track selection.
      this.HookListView();

      var handler = (EventHandler)this.Events[EventBehaviorChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="ListViewChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnListViewChanged(EventArgs e)
    {
      this.HookListView();

      var handler = (EventHandler)this.Events[EventListViewChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    private void HookListView()
    {
      if (this._listView != null)
      {
        // Always remove first so repeated hooking never attaches the handler twice.
        this._listView.SelectedIndexChanged -= this.control_SelectedIndexChanged;

        if ((this.Behavior & ContextBehaviours.AllItems) != 0 || ((this.Behavior & ContextBehaviours.RequiresSelection) != 0))
        {
          this._listView.SelectedIndexChanged += this.control_SelectedIndexChanged;
          // Run the handler once straight away so Enabled matches the current selection without
          // waiting for a change.
          this.control_SelectedIndexChanged(this._listView, EventArgs.Empty);
        }
      }
    }

    private void control_SelectedIndexChanged(object sender, EventArgs e)
    {
      // AllItems alone hooks the event but never changes Enabled; only RequiresSelection ties
      // Enabled to having a selection.
      if ((this.Behavior & ContextBehaviours.RequiresSelection) != 0)
      {
        this.Enabled = this._listView.SelectedIndices.Count > 0;
      }
    }

    #endregion

    #region Class Fields

    private static readonly object EventBehaviorChanged = new object();
    private static readonly object EventListViewChanged = new object();

    #endregion
  }
}
