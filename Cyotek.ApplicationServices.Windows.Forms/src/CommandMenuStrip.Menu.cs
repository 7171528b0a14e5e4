// Generation A menu contract of the main menu strip (013's CommandMenuStrip.cs holds only the control; the
// application form hands it out as IApplication.MainMenu).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public partial class CommandMenuStrip : IMenu, IMenuCollection
  {
    #region Events

    /// <summary>
    /// MenuAdded is raised by InsertMenu after the menu is in Items. MenuRemoved is raised by
    /// RemoveAt before the item is taken out and disposed.
    /// </summary>
    public event EventHandler<MenuEventArgs> MenuAdded;

    public event EventHandler<MenuEventArgs> MenuRemoved;

    public event EventHandler Popup;

    #endregion

    #region IMenu Interface

    /// <summary>
    /// The strip itself has no command or image, and setting Image is ignored.
    /// </summary>
    ICommand IUserInterfaceElement.Command => null;

    Image IUserInterfaceElement.Image { get => null; set { } }

    IMenuCollection IMenu.MenuItems => this;

    /// <summary>
    /// Without a name, the text with its mnemonic removed becomes the key: "&amp;File" is keyed
    /// "File" but displays "&amp;File".
    /// </summary>
    IMenu IMenu.AddMenu(string text) => ((IMenu)this).AddMenu(text.RemoveMnemonic(), text, null);

    IMenu IMenu.AddMenu(string text, Image image) => ((IMenu)this).AddMenu(text.RemoveMnemonic(), text, image);

    IMenu IMenu.AddMenu(string name, string text) => ((IMenu)this).AddMenu(name, text, null);

    IMenu IMenu.AddMenu(string name, string text, Image image) => ((IMenu)this).InsertMenu(-1, name, text, image);

    /// <summary>
    /// Every add overload routes to an insert overload with index -1, which appends.
    /// </summary>
    IMenuItem IMenu.AddMenuItem(ICommand command) => ((IMenu)this).InsertMenuItem(-1, command, command.ShortcutKeys, null);

    IMenuItem IMenu.AddMenuItem(ICommand command, Keys shortcutKeys) => ((IMenu)this).InsertMenuItem(-1, command, shortcutKeys, null);

    IMenuItem IMenu.AddMenuItem(ICommand command, Keys shortcutKeys, object instance) => ((IMenu)this).InsertMenuItem(-1, command, shortcutKeys, instance);

    /// <summary>
    /// defaultItem is passed in the hideShortcutKeys position, so true hides the item's shortcut
    /// keys.
    /// </summary>
    IMenuItem IMenu.AddMenuItem(ICommand command, Keys shortcutKeys, object instance, bool defaultItem) => StripUtility.AddMenuItem(this.Items, command, shortcutKeys, instance, false, null, defaultItem);

    IMenuItem IMenu.AddMenuItem(string name, string text, Image image, EventHandler clickHandler) => ((IMenu)this).InsertMenuItem(-1, name, text, image, clickHandler);

    void IMenu.AddSeparator() => StripUtility.AddSeparator(this.Items);

    IMenuItem IMenu.AddToggleMenu(ICommand command) => ((IMenu)this).InsertToggleMenu(-1, command, command.ShortcutKeys, null);

    IMenuItem IMenu.AddToggleMenu(ICommand command, Keys shortcutKeys) => ((IMenu)this).InsertToggleMenu(-1, command, shortcutKeys, null);

    IMenuItem IMenu.AddToggleMenu(ICommand command, Keys shortcutKeys, object instance) => ((IMenu)this).InsertToggleMenu(-1, command, shortcutKeys, instance);

    /// <summary>
    /// IndexOfKey matches item names without regard to case and returns -1 when nothing matches.
    /// </summary>
    int IMenu.GetIndexOf(ICommand command) => this.Items.IndexOfKey(command.Name);

    int IMenu.GetIndexOf(string name) => this.Items.IndexOfKey(name);

    IMenu IMenu.InsertMenu(int index, string text) => ((IMenu)this).InsertMenu(index, text.RemoveMnemonic(), text, null);

    IMenu IMenu.InsertMenu(int index, string text, Image image) => ((IMenu)this).InsertMenu(index, text.RemoveMnemonic(), text, image);

    IMenu IMenu.InsertMenu(int index, string name, string text) => ((IMenu)this).InsertMenu(index, name, text, null);

    IMenu IMenu.InsertMenu(int index, string name, string text, Image image)
    {
      IMenu menu;

      menu = StripUtility.AddMenu(index, this.Items, name, text, image);

      // Only top-level menus raise MenuAdded; menu items and separators added through the other
      // methods raise no event.
      this.MenuAdded?.Invoke(this, new MenuEventArgs(menu));

      return menu;
    }

    /// <summary>
    /// With no command and no tag, the helper builds a plain item that raises clickHandler.
    /// </summary>
    IMenuItem IMenu.InsertMenuItem(int index, string name, string text, Image image, EventHandler clickHandler) => StripUtility.InsertMenuItem(this.Items, null, Keys.None, null, false, null, false, index, name, text, image, clickHandler);

    IMenuItem IMenu.InsertMenuItem(int index, ICommand command) => ((IMenu)this).InsertMenuItem(index, command, command.ShortcutKeys, null);

    IMenuItem IMenu.InsertMenuItem(int index, ICommand command, Keys shortcutKeys) => ((IMenu)this).InsertMenuItem(index, command, shortcutKeys, null);

    IMenuItem IMenu.InsertMenuItem(int index, ICommand command, Keys shortcutKeys, object instance) => StripUtility.InsertMenuItem(this.Items, command, shortcutKeys, instance, false, null, false, index);

    void IMenu.InsertSeparator(int index) => StripUtility.InsertSeparator(this.Items, index);

    IMenuItem IMenu.InsertToggleMenu(int index, ICommand command) => ((IMenu)this).InsertToggleMenu(index, command, command.ShortcutKeys, null);

    IMenuItem IMenu.InsertToggleMenu(int index, ICommand command, Keys shortcutKeys) => ((IMenu)this).InsertToggleMenu(index, command, shortcutKeys, null);

    /// <summary>
    /// The toggle flag is true here, so the item gets CheckOnClick.
    /// </summary>
    IMenuItem IMenu.InsertToggleMenu(int index, ICommand command, Keys shortcutKeys, object instance) => StripUtility.InsertMenuItem(this.Items, command, shortcutKeys, instance, true, null, false, index);

    /// <summary>
    /// The main menu belongs to the form and is not removed or shown as a context menu.
    /// </summary>
    void IMenu.Remove() => throw new NotSupportedException();

    void IMenu.Show() => throw new NotSupportedException();

    void IMenu.Show(Point screenLocation) => throw new NotSupportedException();

    void IMenu.Show(Control control, Point position) => throw new NotSupportedException();

    void IMenu.Show(int x, int y) => throw new NotSupportedException();

    void IMenu.Show(Control control, int x, int y) => throw new NotSupportedException();

    #endregion

    #region IMenuCollection Interface

    int IMenuCollection.Count => this.Items.Count;

    /// <summary>
    /// Both indexers return null when the item found is not an IMenu, for example a separator.
    /// </summary>
    IMenu IMenuCollection.this[string name] => this.Items[name] as IMenu;

    IMenu IMenuCollection.this[int index] => this.Items[index] as IMenu;

    IMenu IMenuCollection.Add(string text) => ((IMenu)this).AddMenu(text);

    IMenu IMenuCollection.Add(string name, string text) => ((IMenu)this).AddMenu(name, text);

    /// <summary>
    /// Each item goes through RemoveAt one at a time, so every item raises MenuRemoved and is
    /// disposed.
    /// </summary>
    void IMenuCollection.Clear()
    {
      while (this.Items.Count > 0)
      {
        this.RemoveAt(0);
      }
    }

    bool IMenuCollection.Contains(string name) => this.Items.ContainsKey(name);

    /// <summary>
    /// Items that are not IMenu are skipped, so the enumeration can yield fewer items than Count
    /// reports.
    /// </summary>
    IEnumerator<IMenu> IEnumerable<IMenu>.GetEnumerator()
    {
      foreach (ToolStripItem item in this.Items)
      {
        if (item is IMenu menu)
        {
          yield return menu;
        }
      }
    }

    IEnumerator IEnumerable.GetEnumerator() => ((IEnumerable<IMenu>)this).GetEnumerator();

    int IMenuCollection.IndexOf(string name) => this.Items.IndexOfKey(name);

    /// <summary>
    /// A menu that is not on this strip gives IndexOf -1, and RemoveAt then throws.
    /// </summary>
    void IMenuCollection.Remove(IMenu menu) => this.RemoveAt(this.Items.IndexOf((ToolStripItem)menu));

    public void RemoveAt(int index)
    {
      ToolStripItem item;

      item = this.Items[index];
      // The event fires while the item is still in Items and not yet disposed. The event
      // argument's menu is null for items that are not IMenu.
      this.MenuRemoved?.Invoke(this, new MenuEventArgs(item as IMenu));
      this.Items.RemoveAt(index);
      item.Dispose();
    }

    #endregion
  }
}
