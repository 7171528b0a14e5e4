using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Collections;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class CommandToolStripMenuItem : ToolStripMenuItem, IMenu, IMenuCollection, IMenuItem
  {
    #region Constants

    private static readonly object _menuAdded;

    private static readonly object _menuRemoved;

    private static readonly object _popupEvent;

    #endregion

    #region Fields

    private readonly ICommand _command;

    private bool _firstOpen;

    private bool _isDropDownOpen;

    #endregion

    #region Constructors

    static CommandToolStripMenuItem()
    {
      _menuAdded = new object();
      _menuRemoved = new object();
      _popupEvent = new object();
    }

    public CommandToolStripMenuItem()
    {
    }

    public CommandToolStripMenuItem(ICommand command)
      : this(command, command.ShortcutKeys)
    {
    }

    public CommandToolStripMenuItem(string text)
      : base(text)
    {
    }

    public CommandToolStripMenuItem(ICommand command, Keys shortcutKeys)
    {
      this.ShortcutKeys = shortcutKeys;
      this._command = command;

      // The command is optional. With null the item acts as a plain menu item, and every
      // command-dependent path checks for null.
      if (this._command != null)
      {
        this._command.EnabledChanged += this.CommandChanged;
        this._command.SelectedChanged += this.CommandChanged;
        this._command.VisibleChanged += this.CommandChanged;
        this._command.SmallImageChanged += this.CommandChanged;
        this._command.TextChanged += this.CommandChanged;

        // Copies the command's current enabled, selected, visible, image and text state onto the
        // item before any change events arrive.
        this.CommandChangedCore();

        // Attach may complete asynchronously. Items it produces are picked up later through the
        // list command's CollectionChanged and RefreshRequested handlers, not by the BuildSubMenu
        // call below.
        this._command.Attach(); // async operation occuring so first call probably won't include items that need to be updated

        IListCommand listCommand = command as IListCommand;

        if (listCommand != null)
        {
          listCommand.RefreshRequested += this.ListRefreshRequested;
          listCommand.Items.CollectionChanged += this.ListItemsChanged;

          // The first build happens in the constructor, so a list command's submenu has its items
          // before it is ever opened.
          this.BuildSubMenu();
        }
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the underlying command.
    /// </summary>
    /// <value>The command.</value>
    public ICommand Command
    {
      get { return this._command; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the drop down of this instance is open.
    /// </summary>
    /// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
    protected bool IsDropDownOpen
    {
      get { return this._isDropDownOpen; }
      set { this._isDropDownOpen = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Rebuilds the whole submenu from the list command's items. It must only be called when the
    /// command is an IListCommand, otherwise the cast below throws.
    /// </summary>
    protected void BuildSubMenu()
    {
      // List changes can be raised from a background thread. The rebuild is marshalled to the
      // owning strip's UI thread. With no Owner yet it runs on the calling thread.
      if (this.Owner != null && this.Owner.InvokeRequired)
      {
        this.Owner.Invoke(new Action(this.BuildSubMenu));
        return;
      }

      IListCommand listCommand = (IListCommand)this._command;
      ToolStripItemCollection menuItems = this.DropDownItems;

      // The rebuild clears everything first and then re-adds every item. Any child added by other
      // code through IMenu is lost on each list change.
      menuItems.Clear();

      foreach (CommandDropDownItem item in listCommand.Items)
      {
        // A group start becomes a separator placed before the item, so a first item with
        // BeginGroup produces a leading separator.
        if (item.BeginGroup)
        {
          menuItems.Add(new ToolStripSeparator());
        }

        menuItems.Add(MenuHelpers.ToMenuItem(item, this.DropDownItemClickedEventHandlerAsync));
      }
    }

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.ToolStripMenuItem"/> and its child controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      // Handlers are removed here because the command can outlive this item. Without this, the
      // command would keep the item alive and keep calling into a disposed control.
      if (disposing)
      {
        IListCommand listCommand = this._command as IListCommand;

        if (listCommand != null)
        {
          listCommand.RefreshRequested -= this.ListRefreshRequested;
          listCommand.Items.CollectionChanged -= this.ListItemsChanged;
        }

        if (this._command != null)
        {
          this._command.EnabledChanged -= this.CommandChanged;
          this._command.SelectedChanged -= this.CommandChanged;
          this._command.TextChanged -= this.CommandChanged;
          this._command.SmallImageChanged -= this.CommandChanged;
          this._command.VisibleChanged -= this.CommandChanged;
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Raises the <see cref="ToolStripItem.Click"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected async override void OnClick(EventArgs e)
    {
      ToolStripItem ownerItem;

      // The base click handling runs first so that Click subscribers and the CheckOnClick toggle
      // happen before the command reads Checked.
      this.OnClickInternal(e);

      // Clicking an item that owns an open drop-down only toggles the drop-down, so the command
      // runs only when the drop-down is closed. This flag is set in OnDropDownOpened and cleared
      // in OnDropDownClosed.
      if (!this._isDropDownOpen)
      {
        ownerItem = this.OwnerItem;

        // The command runs only when it validates, it is enabled, and the parent menu item (if
        // any) is enabled. Validate is evaluated before Enabled, so any side effects of Validate
        // happen even for a disabled command.
        if (this._command != null && this._command.Validate() && this._command.Enabled && (ownerItem == null || ownerItem.Enabled))
        {
          // With CheckOnClick the base click handler has already toggled Checked, so the new
          // checked state is pushed to the command before it executes.
          if (this.CheckOnClick)
          {
            this._command.Selected = this.Checked;
          }

          // This is an async void event override, so an exception thrown by the command is not
          // returned to the caller; it is handed to the command manager, whose handler shows it.
          await CommandHelper.ExecuteAsync(this._command, CommandSource.Menu);
        }
      }
    }

    /// <summary>
    /// The flag is cleared before the base closing logic so that handlers running during close
    /// already see the drop-down as closed.
    /// </summary>
    protected override void OnDropDownClosed(EventArgs e)
    {
      this._isDropDownOpen = false;
      base.OnDropDownClosed(e);
    }

    /// <summary>
    /// The flag is set only after the base opened logic has finished.
    /// </summary>
    protected override void OnDropDownOpened(EventArgs e)
    {
      base.OnDropDownOpened(e);
      this._isDropDownOpen = true;
    }

    /// <summary>
    /// Popup is raised before the base shows the drop-down, so handlers can still change the
    /// children before they appear.
    /// </summary>
    protected override void OnDropDownShow(EventArgs e)
    {
      this.OnPopup(e);

      base.OnDropDownShow(e);
    }

    protected virtual void OnMenuAdded(MenuEventArgs e)
    {
      EventHandler<MenuEventArgs> handler = (EventHandler<MenuEventArgs>)this.Events[_menuAdded];
      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    protected virtual void OnMenuRemoved(MenuEventArgs e)
    {
      EventHandler<MenuEventArgs> handler = (EventHandler<MenuEventArgs>)this.Events[_menuRemoved];
      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    /// <summary>
    /// Lets child commands refresh their state just before the drop-down first appears. Commands
    /// attach asynchronously, so their children may not be ready at construction time.
    /// </summary>
    protected virtual void OnPopup(EventArgs e)
    {
      // walk the children and update their state based on children being added
      if (!this._firstOpen)
      {
        // The child commands are notified only on the first open. Children added later are not
        // notified here; the Popup event still fires on every open.
        this._firstOpen = true;

        IUserInterfaceElement[] child;

        // The children are snapshotted into an array because a command's Popup may change
        // DropDownItems while the loop runs.
        child = this.DropDownItems.OfType<IUserInterfaceElement>()
                    .Where(x => x.Command != null)
                    .ToArray();

        for (int i = 0; i < child.Length; i++)
        {
          child[i].Command.Popup(this, e);
        }
      }

      EventHandler handler = (EventHandler)this.Events[_popupEvent];
      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    /// <summary>
    /// Shared handler for all five command change events. It marshals to the UI thread before
    /// touching the item.
    /// </summary>
    private void CommandChanged(object sender, EventArgs e)
    {
      if (this.Owner != null && this.Owner.InvokeRequired)
      {
        this.Owner.Invoke(new Action<object, EventArgs>(this.CommandChanged), sender, e);
        return;
      }
      this.CommandChangedCore();
    }

    /// <summary>
    /// This method marshals to the UI thread itself, because the constructor calls it directly
    /// without going through CommandChanged.
    /// </summary>
    private void CommandChangedCore()
    {
      if (this.Owner != null && this.Owner.InvokeRequired)
      {
        this.Owner.Invoke(new MethodInvoker(this.CommandChangedCore));
        return;
      }

      MenuHelpers.UpdateElement(this._command, this);
    }

    /// <summary>
    /// The child is looked up by its Text through the name indexer. It is found only when the
    /// item's key matches its displayed text.
    /// </summary>
    private void DoRemove(IMenu menu)
    {
      ToolStripItem item;

      item = (ToolStripItem)((IMenuCollection)this)[((IUserInterfaceElement)menu).Text];

      // MenuRemoved is raised before the item leaves the collection, so handlers can still reach
      // it through its parent.
      this.OnMenuRemoved(new MenuEventArgs(menu));

      // DropDownItems.Remove accepts null, so a failed lookup still raises the event and then does
      // nothing more.
      this.DropDownItems.Remove(item);
      if (item != null)
      {
        item.Dispose();
      }
    }

    /// <summary>
    /// Click handler for generated list items. It runs the parent's command with the clicked item's
    /// Tag, which is the CommandDropDownItem attached by ToMenuItem.
    /// </summary>
    private async void DropDownItemClickedEventHandlerAsync(object sender, EventArgs e)
    {
      ToolStripMenuItem menuItem;
      ToolStripItem ownerItem;

      ownerItem = this.OwnerItem;

      if (this._command != null && this._command.Validate() && this._command.Enabled && (ownerItem == null || ownerItem.Enabled))
      {
        menuItem = (ToolStripMenuItem)sender;

        await CommandHelper.ExecuteAsync(this._command, CommandSource.List, menuItem.Tag);
      }
    }

    private void ListItemsChanged(object sender, ObservableCollectionChangedEventArgs<CommandDropDownItem> e)
    {
      this.BuildSubMenu();
    }

    /// <summary>
    /// Refreshes the existing items in place without rebuilding them. Every item is assumed to
    /// carry a CommandDropDownItem Tag. Separators inserted by BuildSubMenu have a null Tag and are
    /// passed through as null.
    /// </summary>
    private void ListRefreshRequested(object sender, EventArgs e)
    {
      IEnumerator enumerator;

      enumerator = this.DropDownItems.GetEnumerator();

      while (enumerator.MoveNext())
      {
        ToolStripItem item;
        CommandDropDownItem data;

        item = (ToolStripItem)enumerator.Current;
        data = (CommandDropDownItem)item.Tag;

        MenuHelpers.UpdateMenuItem(item, data);
      }
    }

    /// <summary>
    /// Change handler for commands of child items added through IMenu. The child is found by the
    /// command's Name, so the item key has to equal the command name.
    /// </summary>
    private void MenuItemCommandChanged(object sender, EventArgs e)
    {
      ICommand command;
      ToolStripItem item;

      if (this.Owner != null && this.Owner.InvokeRequired)
      {
        this.Owner.Invoke(new Action<object, EventArgs>(this.MenuItemCommandChanged), sender, e);
        return;
      }

      command = (ICommand)sender;
      item = (ToolStripItem)((IMenuCollection)this)[command.Name];

      if (item != null)
      {
        MenuHelpers.UpdateElement(command, item);
      }
    }

    /// <summary>
    /// This wrapper exists so that the async OnClick override can reach base.OnClick.
    /// </summary>
    private void OnClickInternal(EventArgs e)
    {
      base.OnClick(e);
    }

    #endregion

    #region  IMenu Interface

    /// <summary>
    /// The name is the text with its mnemonic removed, so a text with an ampersand (for example
    /// "&amp;File") is stored under the key "File".
    /// </summary>
    IMenu IMenu.AddMenu(string name)
    {
      return ((IMenu)this).AddMenu(name.RemoveMnemonic(), name);
    }

    IMenu IMenu.AddMenu(string name, Image image)
    {
      return ((IMenu)this).AddMenu(name.RemoveMnemonic(), name, image);
    }

    IMenu IMenu.AddMenu(string name, string text)
    {
      return ((IMenu)this).AddMenu(name, text, null);
    }

    IMenu IMenu.AddMenu(string name, string text, Image image)
    {
      IMenu menu;

      // An index of -1 makes InsertMenu append the item instead of inserting it.
      menu = MenuHelpers.InsertMenu(-1, this.DropDownItems, name, text, image);

      this.OnMenuAdded(new MenuEventArgs(menu));

      return menu;
    }

    /// <summary>
    /// Adds a menu item bound to the specified command.
    /// </summary>
    /// <param name="command">The <see cref="ICommand"/> instance to use.</param>
    /// <returns>The newly added <see cref="IMenuItem"/> instance.</returns>
    IMenuItem IMenu.AddMenuItem(ICommand command)
    {
      return ((IMenu)this).AddMenuItem(command, command.ShortcutKeys);
    }

    /// <summary>
    /// Adds a menu item bound to the specified command.
    /// </summary>
    /// <param name="command">The <see cref="ICommand"/> instance to use.</param>
    /// <param name="shortcutKeys">The shortcut keys to use for the menu item - which may be different from the command.</param>
    /// <returns>The newly added <see cref="IMenuItem"/> instance.</returns>
    IMenuItem IMenu.AddMenuItem(ICommand command, Keys shortcutKeys)
    {
      return ((IMenu)this).AddMenuItem(command, shortcutKeys, null);
    }

    /// <summary>
    /// Adds a menu item bound to the specified command.
    /// </summary>
    /// <param name="command">The <see cref="ICommand"/> instance to use.</param>
    /// <param name="shortcutKeys">The shortcut keys to use for the menu item - which may be different from the command.</param>
    /// <param name="tag">An optional object value to be attached to the menu item as a tag.</param>
    /// <returns>The newly added <see cref="IMenuItem"/> instance.</returns>
    IMenuItem IMenu.AddMenuItem(ICommand command, Keys shortcutKeys, object tag)
    {
      return ((IMenu)this).AddMenuItem(command, shortcutKeys, tag, false);
    }

    /// <summary>
    /// Adds a menu item bound to the specified command.
    /// </summary>
    /// <param name="command">The <see cref="ICommand"/> instance to use.</param>
    /// <param name="shortcutKeys">The shortcut keys to use for the menu item - which may be different from the command.</param>
    /// <param name="tag">An optional object value to be attached to the menu item as a tag.</param>
    /// <param name="beginGroup">Value indicating whether to display the item as the first in a new group.</param>
    /// <returns>The newly added <see cref="IMenuItem"/> instance.</returns>
    IMenuItem IMenu.AddMenuItem(ICommand command, Keys shortcutKeys, object tag, bool beginGroup)
    {
      // The beginGroup argument is passed through, but the toggle flag is fixed at false here.
      return MenuHelpers.AddMenuItem(this.DropDownItems, command, shortcutKeys, tag, false, this.MenuItemCommandChanged, beginGroup);
    }

    /// <summary>
    /// Adds a regular menu item to this menu.
    /// </summary>
    /// <param name="name">The unique identifier for the menu item.</param>
    /// <param name="text">The text for the menu item.</param>
    /// <param name="image">The image to use for the menu item.</param>
    /// <param name="clickEventHandler">The event handler to be invoked when the menu item is selected.</param>
    /// <returns>The newly created menu item.</returns>
    IMenuItem IMenu.AddMenuItem(string name, string text, Image image, EventHandler clickEventHandler)
    {
      return ((IMenu)this).InsertMenuItem(-1, name, text, image, clickEventHandler);
    }

    void IMenu.AddSeparator()
    {
      MenuHelpers.AddSeparator(this.DropDownItems);
    }

    /// <summary>
    /// Adds a toggle menu item bound to the specified command.
    /// </summary>
    /// <param name="command">The <see cref="ICommand"/> instance to use.</param>
    /// <returns>The newly added <see cref="IMenuItem"/> instance.</returns>
    IMenuItem IMenu.AddToggleMenu(ICommand command)
    {
      return ((IMenu)this).AddToggleMenu(command, command.ShortcutKeys);
    }

    /// <summary>
    /// Adds a toggle menu item bound to the specified command.
    /// </summary>
    /// <param name="command">The <see cref="ICommand"/> instance to use.</param>
    /// <param name="shortcutKeys">The shortcut keys to use for the menu itemm - which may be different from the command.</param>
    /// <returns>The newly added <see cref="IMenuItem"/> instance.</returns>
    IMenuItem IMenu.AddToggleMenu(ICommand command, Keys shortcutKeys)
    {
      return ((IMenu)this).AddToggleMenu(command, shortcutKeys, null);
    }

    /// <summary>
    /// Adds a toggle menu item bound to the specified command.
    /// </summary>
    /// <param name="command">The <see cref="ICommand"/> instance to use.</param>
    /// <param name="shortcutKeys">The shortcut keys to use for the menu item - which may be different from the command.</param>
    /// <param name="tag">An optional object value to be attached to the menu item as a tag.</param>
    /// <returns>The newly added <see cref="IMenuItem"/> instance.</returns>
    IMenuItem IMenu.AddToggleMenu(ICommand command, Keys shortcutKeys, object tag)
    {
      return MenuHelpers.AddMenuItem(this.DropDownItems, command, shortcutKeys, tag, true, this.MenuItemCommandChanged, false);
    }

    int IMenu.GetIndexOf(ICommand command)
    {
      return ((IMenu)this).GetIndexOf(command.Name);
    }

    int IMenu.GetIndexOf(string name)
    {
      return this.DropDownItems.IndexOfKey(name);
    }

    IMenu IMenu.InsertMenu(int index, string name)
    {
      return ((IMenu)this).InsertMenu(index, name.RemoveMnemonic(), name);
    }

    IMenu IMenu.InsertMenu(int index, string name, Image image)
    {
      return ((IMenu)this).InsertMenu(index, name.RemoveMnemonic(), name, image);
    }

    IMenu IMenu.InsertMenu(int index, string name, string text)
    {
      return ((IMenu)this).InsertMenu(index, name, text, null);
    }

    IMenu IMenu.InsertMenu(int index, string name, string text, Image image)
    {
      IMenu menu;

      menu = MenuHelpers.InsertMenu(index, this.DropDownItems, name, text, image);

      this.OnMenuAdded(new MenuEventArgs(menu));

      return menu;
    }

    /// <summary>
    /// Inserts a new menu item bound to the specified command at the specified location.
    /// </summary>
    /// <param name="index">The index to insert the item at.</param>
    /// <param name="command">The <see cref="ICommand"/> instance to use.</param>
    /// <returns>The newly added <see cref="IMenuItem"/> instance.</returns>
    IMenuItem IMenu.InsertMenuItem(int index, ICommand command)
    {
      return ((IMenu)this).InsertMenuItem(index, command, command.ShortcutKeys);
    }

    /// <summary>
    /// Inserts a new menu item bound to the specified command at the specified location.
    /// </summary>
    /// <param name="index">The index to insert the item at.</param>
    /// <param name="command">The <see cref="ICommand"/> instance to use.</param>
    /// <param name="shortcutKeys">The shortcut keys to use for the menu item - which may be different from the command.</param>
    /// <returns>The newly added <see cref="IMenuItem"/> instance.</returns>
    IMenuItem IMenu.InsertMenuItem(int index, ICommand command, Keys shortcutKeys)
    {
      return ((IMenu)this).InsertMenuItem(index, command, shortcutKeys, null);
    }

    /// <summary>
    /// Inserts a new menu item bound to the specified command at the specified location.
    /// </summary>
    /// <param name="index">The index to insert the item at.</param>
    /// <param name="command">The <see cref="ICommand"/> instance to use.</param>
    /// <param name="shortcutKeys">The shortcut keys to use for the menu item - which may be different from the command.</param>
    /// <param name="tag">An optional object value to be attached to the menu item as a tag.</param>
    /// <returns>The newly added <see cref="IMenuItem"/> instance.</returns>
    IMenuItem IMenu.InsertMenuItem(int index, ICommand command, Keys shortcutKeys, object tag)
    {
      return MenuHelpers.InsertMenuItem(this.DropDownItems, command, shortcutKeys, tag, false, this.MenuItemCommandChanged, false, index);
    }

    IMenuItem IMenu.InsertMenuItem(int index, string name, string text, Image image, EventHandler eventHandler)
    {
      return MenuHelpers.InsertMenuItem(this.DropDownItems, null, Keys.None, null, false, null, false, index, name, text, image, eventHandler);
    }

    void IMenu.InsertSeparator(int index)
    {
      MenuHelpers.InsertSeparator(this.DropDownItems, index);
    }

    /// <summary>
    /// Inserts a new item at the specified location.
    /// </summary>
    /// <param name="index">The index to insert the item at.</param>
    /// <param name="command">The <see cref="ICommand"/> instance to use.</param>
    /// <returns>The newly added <see cref="IMenuItem"/> instance.</returns>
    IMenuItem IMenu.InsertToggleMenu(int index, ICommand command)
    {
      return ((IMenu)this).InsertToggleMenu(index, command, command.ShortcutKeys);
    }

    /// <summary>
    /// Inserts a new item at the specified location.
    /// </summary>
    /// <param name="index">The index to insert the item at.</param>
    /// <param name="command">The <see cref="ICommand"/> instance to use.</param>
    /// <param name="shortcutKeys">The shortcut keys to use for the menu itemm - which may be different from the command.</param>
    /// <returns>The newly added <see cref="IMenuItem"/> instance.</returns>
    IMenuItem IMenu.InsertToggleMenu(int index, ICommand command, Keys shortcutKeys)
    {
      return ((IMenu)this).InsertToggleMenu(index, command, shortcutKeys, null);
    }

    /// <summary>
    /// Inserts a new item at the specified location.
    /// </summary>
    /// <param name="index">The index to insert the item at.</param>
    /// <param name="command">The <see cref="ICommand"/> instance to use.</param>
    /// <param name="shortcutKeys">The shortcut keys to use for the menu item - which may be different from the command.</param>
    /// <param name="tag">An optional object value to be attached to the menu item as a tag.</param>
    /// <returns>The newly added <see cref="IMenuItem"/> instance.</returns>
    IMenuItem IMenu.InsertToggleMenu(int index, ICommand command, Keys shortcutKeys, object tag)
    {
      return MenuHelpers.InsertMenuItem(this.DropDownItems, command, shortcutKeys, tag, true, this.MenuItemCommandChanged, false, index);
    }

    /// <summary>
    /// Removes this item from its owning strip. It requires Owner to be set, so calling it on an
    /// unparented item throws.
    /// </summary>
    void IMenu.Remove()
    {
      this.Owner.Items.Remove(this);
    }

    /// <summary>
    /// The Show overloads apply only to context menus. A menu item cannot be shown on its own, so
    /// they all throw.
    /// </summary>
    void IMenu.Show()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Shows the context menu at the specified location.
    /// </summary>
    void IMenu.Show(Point menuPosition)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Shows the context menu at the specified location.
    /// </summary>
    void IMenu.Show(Control control, Point menuPosition)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Shows the context menu at the specified location.
    /// </summary>
    void IMenu.Show(int menuPositionX, int menuPositionY)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Shows the context menu at the specified location.
    /// </summary>
    void IMenu.Show(Control control, int menuPositionX, int menuPositionY)
    {
      throw new NotSupportedException();
    }

    #region Properties

    ICommand IUserInterfaceElement.Command
    {
      get { return this._command; }
    }

    bool IUserInterfaceElement.Enabled
    {
      get { return base.Enabled; }
      set { base.Enabled = value; }
    }

    /// <summary>
    /// Gets or sets the image to display next to the menu item.
    /// </summary>
    Image IUserInterfaceElement.Image
    {
      get { return base.Image; }
      set { base.Image = value; }
    }

    IMenuCollection IMenu.MenuItems
    {
      get { return this; }
    }

    /// <summary>
    /// Gets or sets the text to display next to the menu item.
    /// </summary>
    string IUserInterfaceElement.Text
    {
      get { return base.Text; }
      set { base.Text = value; }
    }

    /// <summary>
    /// Visibility maps to Available rather than Visible. Visible on a ToolStripItem also reflects
    /// whether its parent is shown, whereas Available is the item's own setting.
    /// </summary>
    bool IUserInterfaceElement.Visible
    {
      get { return base.Available; }
      set { base.Available = value; }
    }

    #endregion

    #region Events

    [Category("Action")]
    public event EventHandler<MenuEventArgs> MenuAdded
    {
      add { this.Events.AddHandler(_menuAdded, value); }
      remove { this.Events.RemoveHandler(_menuAdded, value); }
    }

    [Category("Action")]
    public event EventHandler<MenuEventArgs> MenuRemoved
    {
      add { this.Events.AddHandler(_menuRemoved, value); }
      remove { this.Events.RemoveHandler(_menuRemoved, value); }
    }

    [Category("Action")]
    public event EventHandler Popup
    {
      add { this.Events.AddHandler(_popupEvent, value); }
      remove { this.Events.RemoveHandler(_popupEvent, value); }
    }

    #endregion

    #region IMenuCollection Interface

    /// <summary>
    /// Creates a new child item
    /// </summary>
    /// <param name="text">The text to be displayed for the item.</param>
    /// <returns>A new <see cref="IMenu"/> representing the added child.</returns>
    IMenu IMenuCollection.Add(string text)
    {
      return ((IMenuCollection)this).Add(text.RemoveMnemonic(), text);
    }

    /// <summary>
    /// Creates a new child item.
    /// </summary>
    /// <param name="name">The unique name of the item.</param>
    /// <param name="text">The text to be displayed for the item.</param>
    /// <returns>A new <see cref="IMenu"/> representing the added child.</returns>
    IMenu IMenuCollection.Add(string name, string text)
    {
      return ((IMenu)this).AddMenu(name, text);
    }

    /// <summary>
    /// Removes all child items.
    /// </summary>
    void IMenuCollection.Clear()
    {
      // Items are removed one at a time through DoRemove so that MenuRemoved fires and each item
      // is disposed. Every child must implement IMenu, otherwise the cast in the indexer throws.
      while (this.DropDownItems.Count > 0)
      {
        IMenu element;

        element = ((IMenuCollection)this)[0];

        this.DoRemove(element);
      }
    }

    /// <summary>
    /// Gets a value indicating whether a child with the specified name exists.
    /// </summary>
    /// <param name="name">The name of the child to locate.</param>
    /// <returns>true if the child exists; otherwise, false.</returns>
    bool IMenuCollection.Contains(string name)
    {
      return this.DropDownItems.ContainsKey(name);
    }

    /// <summary>
    /// Children that do not implement IMenu, such as separators, are skipped, so the enumeration
    /// count can be smaller than Count.
    /// </summary>
    IEnumerator<IMenu> IEnumerable<IMenu>.GetEnumerator()
    {
      foreach (ToolStripItem item in this.DropDownItems)
      {
        IMenu child;

        child = item as IMenu;

        if (child != null)
        {
          yield return child;
        }
      }
    }

    /// <summary>
    /// Gets the index of the child with the specified name.
    /// </summary>
    /// <param name="name">The name of the child to locate.</param>
    /// <returns>The index of the specified child if found; otherwise -1.</returns>
    int IMenuCollection.IndexOf(string name)
    {
      return this.DropDownItems.IndexOfKey(name);
    }

    /// <summary>
    /// Removes the specified child.
    /// </summary>
    /// <param name="menu">The child to remove.</param>
    void IMenuCollection.Remove(IMenu menu)
    {
      // The child is resolved by its Text, and DoRemove then resolves it by Text again.
      this.DoRemove(((IMenuCollection)this)[((IUserInterfaceElement)menu).Text]);
    }

    /// <summary>
    /// Gets the number of children of this element.
    /// </summary>
    /// <value><see cref="int"/> representing the child count.</value>
    int IMenuCollection.Count
    {
      get { return this.DropDownItems.Count; }
    }

    /// <summary>
    /// Gets the child with the specified name.
    /// </summary>
    /// <value>The child with the specified name.</value>
    IMenu IMenuCollection.this[string name]
    {
      // DropDownItems looks up keys case-insensitively and returns null when nothing matches. A
      // match that is not an IMenu throws InvalidCastException.
      get { return (IMenu)this.DropDownItems[name]; }
    }

    /// <summary>
    /// Gets the child with the specified index
    /// </summary>
    /// <param name="index">The index of the child to return.</param>
    /// <returns><see cref="IMenu"/></returns>
    IMenu IMenuCollection.this[int index]
    {
      get { return (IMenu)this.DropDownItems[index]; }
    }

    /// <summary>
    /// Returns an enumerator that iterates through the child collection.
    /// </summary>
    /// <returns>
    /// An <see cref="T:System.Collections.IEnumerator"/> that can be used to iterate through the collection.
    /// </returns>
    public IEnumerator GetEnumerator()
    {
      return ((IEnumerable<IMenu>)this).GetEnumerator();
    }

    /// <summary>
    /// Removes the item directly, without raising MenuRemoved and without disposing it.
    /// </summary>
    public void RemoveAt(int index)
    {
      this.DropDownItems.RemoveAt(index);
    }

    #endregion

    #region IMenuItem Interface

    /// <summary>
    /// Gets or sets a value indicating whether this menu item is checked.
    /// </summary>
    bool IMenuItem.Checked
    {
      get { return this.Checked; }
      set { this.Checked = value; }
    }

    /// <summary>
    /// Gets the parent container of this child element.
    /// </summary>
    IMenu IMenuItem.Parent
    {
      // The cast throws if the owner item exists but does not implement IMenu. It returns null for
      // a top-level item.
      get { return (IMenu)this.OwnerItem; }
    }

    /// <summary>
    /// Gets or sets the shortcut keys associated with this menu item.
    /// </summary>
    Keys IMenuItem.ShortcutKeys
    {
      get { return this.ShortcutKeys; }
      set { this.ShortcutKeys = value; }
    }

    /// <summary>
    /// Not supported for this item.
    /// </summary>
    public void Remove()
    {
      throw new NotSupportedException();
    }

    #endregion

    #region IUserInterfaceElement Interface

    string IUserInterfaceElement.Name
    {
      get { return this.Name; }
      set { this.Name = value; }
    }

    #endregion

    #endregion
  }
}
