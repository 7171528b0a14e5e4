/*
 * A tool strip split button bound to a list command. The constructor subscribes to the command's
 * state, refresh and item-collection events, and Dispose unsubscribes them. The command's items
 * become drop-down menu entries. Clicking the button part runs the command with no argument, while
 * clicking an entry runs it with that entry's Tag. State changes are marshalled onto the owning
 * ToolStrip's thread before the item is updated.
 */
using System;
using System.Windows.Forms;
using Cyotek.Collections;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class CommandToolStripSplitButton : ToolStripSplitButton, IToolbarButton, IUserInterfaceElement
  {
    #region Instance Fields

    /// <summary>
    /// Null after the parameterless constructor and after disposal, so both click handlers check it
    /// before executing.
    /// </summary>
    private IListCommand _command;

    #endregion

    #region Constructors

    public CommandToolStripSplitButton()
    {
    }

    public CommandToolStripSplitButton(IListCommand command)
      : this(command, false)
    {
    }

    public CommandToolStripSplitButton(IListCommand command, bool showLabel)
      : base(command.Text)
    {
      _command = command;
      _command.EnabledChanged += this.Command_EnabledChanged;
      // Selection and visibility changes reuse the enabled handler, because each one only re-syncs
      // the item from the command.
      _command.SelectedChanged += this.Command_EnabledChanged;
      _command.VisibleChanged += this.Command_EnabledChanged;
      _command.RefreshRequested += this.Command_RefreshRequested;
      _command.Items.CollectionChanged += this.Command_ItemsChanged;

      ToolStripItemHelpers.InitializeItem(this, command);

      if (command.SmallImage != null)
      {
        this.Image = command.SmallImage;
      }

      this.DisplayStyle = showLabel ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;

      // Item state is synced before Attach, and the drop-down is built last from the command's
      // current Items.
      this.OnCommandRefresh();
      command.Attach();
      this.RefreshItems();
    }

    #endregion

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_command != null)
        {
          _command.EnabledChanged -= this.Command_EnabledChanged;
          _command.SelectedChanged -= this.Command_EnabledChanged;
          _command.VisibleChanged -= this.Command_EnabledChanged;

          _command.RefreshRequested -= this.Command_RefreshRequested;

          _command.Items.CollectionChanged -= this.Command_ItemsChanged;
          _command = null;
        }
      }

      base.Dispose(disposing);
    }

    protected override async void OnButtonClick(EventArgs e)
    {
      ToolStripItem owner;

      // A disabled parent item blocks execution even when the command itself is enabled.
      owner = this.OwnerItem;

      base.OnButtonClick(e);

      if (_command != null && _command.Validate() && _command.Enabled && (owner == null || owner.Enabled))
      {
        await CommandHelper.ExecuteAsync(_command, CommandSource.Control);
      }
    }

    private void RefreshItems()
    {
      // The list is rebuilt from scratch on every change. For example, items A and B, where B has
      // BeginGroup set, yield A, then a separator, then B.
      this.DropDownItems.Clear();

      foreach (CommandDropDownItem item in _command.Items)
      {
        if (item.BeginGroup)
        {
          this.DropDownItems.Add(new ToolStripSeparator());
        }

        this.DropDownItems.Add(ToolStripItemHelpers.CreateMenuItem(item, this.MenuItem_Click));
      }
    }

    private void Command_ItemsChanged(object sender, ObservableCollectionChangedEventArgs<CommandDropDownItem> e)
    {
      this.RefreshItems();
    }

    private void Command_RefreshRequested(object sender, EventArgs e)
    {
      // Each drop-down item's Tag is cast to CommandDropDownItem and used to refresh that entry's
      // display.
      foreach (ToolStripItem item in this.DropDownItems)
      {
        CommandDropDownItem dropDownItem;

        dropDownItem = (CommandDropDownItem)item.Tag;

        ToolStripItemHelpers.UpdateMenuItem(item, dropDownItem);
      }
    }

    private async void MenuItem_Click(object sender, EventArgs e)
    {
      ToolStripItem owner;

      owner = this.OwnerItem;

      // These are the same guards as for the button click, so a disabled owner or a failed
      // Validate suppresses the command for menu entries too.
      if (_command != null && _command.Validate() && _command.Enabled && (owner == null || owner.Enabled))
      {
        ToolStripMenuItem menuItem;

        menuItem = (ToolStripMenuItem)sender;
        // The clicked entry's Tag is passed as the execution argument, so the command can tell
        // which entry was chosen.
        await CommandHelper.ExecuteAsync(_command, CommandSource.Control, menuItem.Tag);
      }
    }

    private void OnCommandRefresh()
    {
      ToolStrip owner;

      owner = this.Owner;
      // Invoke re-enters this method on the owner's thread. With no owner, the update runs
      // directly on the calling thread.
      if (owner != null && owner.InvokeRequired)
      {
        owner.Invoke(new MethodInvoker(this.OnCommandRefresh));
      }
      else
      {
        ToolStripItemHelpers.UpdateItem(_command, this);
      }
    }

    private void Command_EnabledChanged(object sender, EventArgs e)
    {
      ToolStrip owner;

      owner = this.Owner;
      if (owner != null && owner.InvokeRequired)
      {
        // Re-invokes this handler with the same arguments on the owner's thread, which then
        // continues to OnCommandRefresh.
        owner.Invoke(new Action<object, EventArgs>(this.Command_EnabledChanged), sender, e);
      }
      else
      {
        this.OnCommandRefresh();
      }
    }

    #endregion

    #region IToolbarButton Interface

    void IToolbarButton.Remove()
    {
      throw new NotSupportedException();
    }

    ICommand IUserInterfaceElement.Command => _command;

    IMenu IToolbarButton.Menu => throw new NotSupportedException();

    /// <summary>
    /// The cast throws InvalidCastException if the owning ToolStrip does not implement IToolbar,
    /// and yields null if there is no owner.
    /// </summary>
    IToolbar IToolbarButton.Parent => (IToolbar)this.Owner;

    bool IUserInterfaceElement.Visible
    {
      // Available is used because it reflects this item's own setting, whereas Visible also
      // depends on whether the parent is shown.
      get => this.Available;
      set => this.Available = value;
    }

    string IUserInterfaceElement.Name
    {
      get => this.Name;
      set => this.Name = value;
    }

    #endregion
  }
}
