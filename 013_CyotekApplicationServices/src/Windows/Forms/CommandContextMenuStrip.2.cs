/*
 * A context menu strip that lets callers build and edit its items through the IMenu and
 * IMenuCollection interfaces, using commands, names and click handlers. All additions and
 * insertions go through StripUtility, which works on this strip's Items collection. Submenus added
 * through AddMenu or InsertMenu raise MenuAdded, but command, toggle and separator items do not.
 * Every removal goes through RemoveInternal, which raises MenuRemoved and then removes and
 * disposes the item. Handlers for the custom events sit in the component's Events list under
 * static key objects, and each opening of the strip increments a session counter tagged with the
 * strip's Name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
    public class CommandContextMenuStrip : ContextMenuStrip, IMenu, IMenuCollection
    {
        #region Static Fields

        /// <summary>
        /// Key object for the Events list; only its identity matters, and the static constructor
        /// creates it once for the type.
        /// </summary>
        private static readonly object EventMenuAdded;

        private static readonly object EventMenuRemoved;

        private static readonly object EventPopup;

        #endregion

        #region Instance Methods

        /// <summary>
        /// Looks up the MenuAdded delegate under its key; the null-conditional call does nothing
        /// when no handler is subscribed.
        /// </summary>
        protected virtual void OnMenuAdded(MenuEventArgs e)
        {
            EventHandler<MenuEventArgs> handler;

            handler = (EventHandler<MenuEventArgs>)this.Events[EventMenuAdded];

            handler?.Invoke(this, e);
        }

        protected virtual void OnMenuRemoved(MenuEventArgs e)
        {
            EventHandler<MenuEventArgs> handler;

            handler = (EventHandler<MenuEventArgs>)this.Events[EventMenuRemoved];

            handler?.Invoke(this, e);
        }

        /// <summary>
        /// The counter is incremented before base.OnOpened, so the count is already recorded when
        /// Opened subscribers run.
        /// </summary>
        protected override void OnOpened(EventArgs e)
        {
            Cyotek.Session.IncrementCounter(Strings.PopupMenusIncrementingCountersKey, this.Name);

            base.OnOpened(e);
        }

        /// <summary>
        /// Raises Popup handlers stored under EventPopup, following the same lookup pattern as the
        /// other raisers.
        /// </summary>
        protected virtual void OnPopup(EventArgs e)
        {
            EventHandler handler;

            handler = (EventHandler)this.Events[EventPopup];

            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Resolves the strip item through the string indexer using the menu's Text, not its Name.
        /// MenuRemoved is raised while the item is still in Items and not yet disposed, so handlers
        /// can still inspect it. After that the item is removed and disposed.
        /// </summary>
        private void RemoveInternal(IMenu menu)
        {
            ToolStripItem item;

            item = (ToolStripItem)((IMenuCollection)this)[menu.Text];
            this.OnMenuRemoved(new MenuEventArgs(menu));
            this.Items.Remove(item);

            item.Dispose();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the three event keys once, before any instance can subscribe or raise.
        /// </summary>
        static CommandContextMenuStrip()
        {
            EventMenuAdded = new object();
            EventMenuRemoved = new object();
            EventPopup = new object();
        }

        #endregion

        #region  Events

        /// <summary>
        /// Stored in the component's Events list, so an instance only holds storage for events that
        /// actually have subscribers.
        /// </summary>
        [Category("Action")]
        public event EventHandler<MenuEventArgs> MenuAdded
        {
            add { this.Events.AddHandler(EventMenuAdded, value); }
            remove { this.Events.RemoveHandler(EventMenuAdded, value); }
        }

        [Category("Action")]
        public event EventHandler<MenuEventArgs> MenuRemoved
        {
            add { this.Events.AddHandler(EventMenuRemoved, value); }
            remove { this.Events.RemoveHandler(EventMenuRemoved, value); }
        }

        [Category("Action")]
        public event EventHandler Popup
        {
            add { this.Events.AddHandler(EventPopup, value); }
            remove { this.Events.RemoveHandler(EventPopup, value); }
        }

        #endregion

        #region Explicit Interface Implementations

        /// <summary>
        /// The name comes from the text passed through RemoveMnemonic, while the display text keeps
        /// its original form.
        /// </summary>
        IMenu IMenu.AddMenu(string text)
        {
            return ((IMenu)this).AddMenu(text.RemoveMnemonic(), text);
        }

        IMenu IMenu.AddMenu(string text, Image image)
        {
            return ((IMenu)this).AddMenu(text.RemoveMnemonic(), text, image);
        }

        IMenu IMenu.AddMenu(string name, string text)
        {
            return ((IMenu)this).AddMenu(name, text, null);
        }

        /// <summary>
        /// Passes -1 instead of an insert position, the same value the named AddMenuItem overload
        /// hands to InsertMenuItem for appending. MenuAdded fires after StripUtility has created
        /// the submenu, so handlers receive the new menu.
        /// </summary>
        IMenu IMenu.AddMenu(string name, string text, Image image)
        {
            IMenu result;

            result = StripUtility.AddMenu(-1, this.Items, name, text, image);

            this.OnMenuAdded(new MenuEventArgs(result));

            return result;
        }

        /// <summary>
        /// The shortcut defaults to the command's own ShortcutKeys; the other overloads then fill
        /// in a null image and shown shortcuts.
        /// </summary>
        IMenuItem IMenu.AddMenuItem(ICommand command)
        {
            return ((IMenu)this).AddMenuItem(command, command.ShortcutKeys);
        }

        IMenuItem IMenu.AddMenuItem(ICommand command, Keys shortcutKeys)
        {
            return ((IMenu)this).AddMenuItem(command, shortcutKeys, null);
        }

        IMenuItem IMenu.AddMenuItem(ICommand command, Keys shortcutKeys, object image)
        {
            return ((IMenu)this).AddMenuItem(command, shortcutKeys, image, false);
        }

        IMenuItem IMenu.AddMenuItem(ICommand command, Keys shortcutKeys, object image, bool hideShortcutKeys)
        {
            // The fifth argument is false here and true in AddToggleMenu, so it is the flag that
            // separates plain items from toggle items. No MenuAdded event is raised for items.
            return StripUtility.AddMenuItem(this.Items, command, shortcutKeys, image, false, null, hideShortcutKeys);
        }

        IMenuItem IMenu.AddMenuItem(string name, string text, Image image, EventHandler clickEvent)
        {
            return ((IMenu)this).InsertMenuItem(-1, name, text, image, clickEvent);
        }

        void IMenu.AddSeparator()
        {
            StripUtility.AddSeparator(this.Items);
        }

        IMenuItem IMenu.AddToggleMenu(ICommand command)
        {
            return ((IMenu)this).AddToggleMenu(command, command.ShortcutKeys);
        }

        IMenuItem IMenu.AddToggleMenu(ICommand command, Keys shortcutKeys)
        {
            return ((IMenu)this).AddToggleMenu(command, shortcutKeys, null);
        }

        IMenuItem IMenu.AddToggleMenu(ICommand command, Keys shortcutKeys, object image)
        {
            return StripUtility.AddMenuItem(this.Items, command, shortcutKeys, image, true, null, false);
        }

        /// <summary>
        /// Despite the parameter name, this takes a command and looks it up by the command's Name
        /// key.
        /// </summary>
        int IMenu.GetIndexOf(ICommand name)
        {
            return ((IMenu)this).GetIndexOf(name.Name);
        }

        int IMenu.GetIndexOf(string name)
        {
            // IndexOfKey returns -1 when no item has that name.
            return this.Items.IndexOfKey(name);
        }

        IMenu IMenu.InsertMenu(int index, string text)
        {
            return ((IMenu)this).InsertMenu(index, text.RemoveMnemonic(), text);
        }

        IMenu IMenu.InsertMenu(int index, string text, Image image)
        {
            return ((IMenu)this).InsertMenu(index, text.RemoveMnemonic(), text, image);
        }

        IMenu IMenu.InsertMenu(int index, string name, string text)
        {
            return ((IMenu)this).InsertMenu(index, name, text, null);
        }

        IMenu IMenu.InsertMenu(int index, string name, string text, Image image)
        {
            IMenu result;

            result = StripUtility.AddMenu(index, this.Items, name, text, image);

            this.OnMenuAdded(new MenuEventArgs(result));

            return result;
        }

        IMenuItem IMenu.InsertMenuItem(int index, ICommand command)
        {
            return ((IMenu)this).InsertMenuItem(index, command, command.ShortcutKeys);
        }

        IMenuItem IMenu.InsertMenuItem(int index, ICommand command, Keys shortcutKeys)
        {
            return ((IMenu)this).InsertMenuItem(index, command, shortcutKeys, null);
        }

        IMenuItem IMenu.InsertMenuItem(int index, ICommand command, Keys shortcutKeys, object image)
        {
            return StripUtility.InsertMenuItem(this.Items, command, shortcutKeys, image, false, null, false, index);
        }

        /// <summary>
        /// Builds an item with no command and Keys.None, so the item depends only on the name,
        /// text, image and click handler given.
        /// </summary>
        IMenuItem IMenu.InsertMenuItem(int index, string name, string text, Image image, EventHandler handler)
        {
            return StripUtility.InsertMenuItem(this.Items, null, Keys.None, null, false, null, false, index, name, text,
                                           image, handler);
        }

        void IMenu.InsertSeparator(int index)
        {
            StripUtility.InsertSeparator(this.Items, index);
        }

        IMenuItem IMenu.InsertToggleMenu(int index, ICommand command)
        {
            return ((IMenu)this).InsertToggleMenu(index, command, command.ShortcutKeys);
        }

        IMenuItem IMenu.InsertToggleMenu(int index, ICommand command, Keys shortcutKeys)
        {
            return ((IMenu)this).InsertToggleMenu(index, command, shortcutKeys, null);
        }

        IMenuItem IMenu.InsertToggleMenu(int index, ICommand command, Keys shortcutKeys, object image)
        {
            return StripUtility.InsertMenuItem(this.Items, command, shortcutKeys, image, true, null, false, index);
        }

        /// <summary>
        /// Always throws, so callers must not call Remove on this strip as a menu.
        /// </summary>
        void IMenu.Remove()
        {
            throw new NotSupportedException();
        }

        void IMenu.Show()
        {
            this.Show();
        }

        void IMenu.Show(Point position)
        {
            this.Show(position);
        }

        void IMenu.Show(Control associatedControl, Point position)
        {
            this.Show(associatedControl, position);
        }

        void IMenu.Show(int x, int y)
        {
            this.Show(x, y);
        }

        void IMenu.Show(Control associatedControl, int x, int y)
        {
            this.Show(associatedControl, x, y);
        }

        /// <summary>
        /// The strip is not tied to a command, so this is always null.
        /// </summary>
        ICommand IUserInterfaceElement.Command => null;

        bool IUserInterfaceElement.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        Image IUserInterfaceElement.Image
        {
            // Both the getter and the setter throw, so callers must not read or set the Image
            // property through this interface.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The collection view is the strip itself, so edits through MenuItems act directly on
        /// Items.
        /// </summary>
        IMenuCollection IMenu.MenuItems => this;

        string IUserInterfaceElement.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        string IUserInterfaceElement.Text
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        bool IUserInterfaceElement.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        /// <summary>
        /// Items[name] gives null for an unknown name, and the cast then passes null through. An
        /// existing item that is not an IMenu causes an InvalidCastException.
        /// </summary>
        IMenu IMenuCollection.this[string name] => (IMenu)this.Items[name];

        IMenu IMenuCollection.this[int index] => (IMenu)this.Items[index];

        /// <summary>
        /// Delegates to the generic enumerator, so non-generic enumeration also yields only IMenu
        /// items.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return ((IEnumerable<IMenu>)this).GetEnumerator();
        }

        IMenu IMenuCollection.Add(string text)
        {
            return ((IMenuCollection)this).Add(text.RemoveMnemonic(), text);
        }

        IMenu IMenuCollection.Add(string name, string text)
        {
            return ((IMenu)this).AddMenu(name, text);
        }

        /// <summary>
        /// Removes the first item one at a time through RemoveInternal, so each one raises
        /// MenuRemoved and is disposed, which Items.Clear would not do. The loop ends only because
        /// each RemoveInternal call shrinks Items.
        /// </summary>
        void IMenuCollection.Clear()
        {
            while (this.Items.Count > 0)
            {
                IMenu menu;

                menu = ((IMenuCollection)this)[0];
                this.RemoveInternal(menu);
            }
        }

        bool IMenuCollection.Contains(string name)
        {
            return this.Items.ContainsKey(name);
        }

        /// <summary>
        /// Skips separators and any other item that does not implement IMenu, so enumeration can
        /// yield fewer entries than Count.
        /// </summary>
        IEnumerator<IMenu> IEnumerable<IMenu>.GetEnumerator()
        {
            foreach (var item in this.Items)
            {
                if (item is IMenu menu)
                {
                    yield return menu;
                }
            }
        }

        int IMenuCollection.IndexOf(string name)
        {
            return this.Items.IndexOfKey(name);
        }

        /// <summary>
        /// Looks the item up by its Text through the indexer, and RemoveInternal then resolves it
        /// again by Text.
        /// </summary>
        void IMenuCollection.Remove(IMenu item)
        {
            this.RemoveInternal(((IMenuCollection)this)[((IUserInterfaceElement)item).Text]);
        }

        /// <summary>
        /// Public, unlike the other collection members, so it can be called without casting to
        /// IMenuCollection.
        /// </summary>
        public void RemoveAt(int index)
        {
            this.RemoveInternal(((IMenuCollection)this)[index]);
        }

        /// <summary>
        /// Counts every item in Items, including separators and other items that enumeration skips.
        /// </summary>
        int IMenuCollection.Count => this.Items.Count;

        #endregion
    }
}
