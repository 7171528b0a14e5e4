/*
 * A button that, when clicked, raises Opening and then pops up a ContextMenuStrip built from its
 * MenuButtonItem tree. While ShowDropDown is true, it also draws a drop-down glyph at its right
 * edge. Each click clears and rebuilds the strip from the visible top-level entries, recursing
 * into nested Items, and tags every ToolStripMenuItem with the MenuButtonItem it came from. Clicks
 * and check changes on the menu are routed back through that tag. The check state is copied onto
 * the MenuButtonItem, then MenuClick or MenuCheckedChanged is raised, and a click also fires the
 * item's own Click. Handlers live in the inherited Events list under static keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  [DefaultEvent("MenuClick")]
  public class MenuButton : Button
  {
    #region Static Fields

    /// <summary>
    /// Keys for the Events handler list. Each event's add/remove and its On method must use the
    /// same object.
    /// </summary>
    private static readonly object EventMenuCheckedChanged = new object();

    private static readonly object EventMenuClick = new object();

    private static readonly object EventOpening = new object();

    private static readonly object EventShowDropDownChanged = new object();

    #endregion

    #region Instance Fields

    /// <summary>
    /// Created on the first click that finds a visible item, then reused for later clicks and
    /// disposed with the button.
    /// </summary>
    private ContextMenuStrip contextMenu;

    private bool showDropDown;

    private MenuButtonCollection items;

    #endregion

    #region Constructors

    public MenuButton()
    {
      this.Items = new MenuButtonCollection();
      // The field starts false, so this assignment passes the setter's change check and raises
      // ShowDropDownChanged once during construction.
      this.ShowDropDown = true;
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler<MenuButtonEventArgs> MenuCheckedChanged
    {
      add => this.Events.AddHandler(EventMenuCheckedChanged, value);
      remove => this.Events.RemoveHandler(EventMenuCheckedChanged, value);
    }

    [Category("Action")]
    public event EventHandler<MenuButtonEventArgs> MenuClick
    {
      add => this.Events.AddHandler(EventMenuClick, value);
      remove => this.Events.RemoveHandler(EventMenuClick, value);
    }

    [Category("Action")]
    public event EventHandler Opening
    {
      add => this.Events.AddHandler(EventOpening, value);
      remove => this.Events.RemoveHandler(EventOpening, value);
    }

    [Category("Property Changed")]
    public event EventHandler ShowDropDownChanged
    {
      add => this.Events.AddHandler(EventShowDropDownChanged, value);
      remove => this.Events.RemoveHandler(EventShowDropDownChanged, value);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Hidden from the property grid and not serialized by the designer, so entries are added in
    /// code, as the Load methods do.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public MenuButtonCollection Items
    {
      get => this.items;
      set => this.items = value;
    }

    [Category("Appearance")]
    [DefaultValue(true)]
    public virtual bool ShowDropDown
    {
      get => this.showDropDown;
      set
      {
        // Compares against the current value so that assigning the same value again neither
        // repaints nor raises the event.
        if (this.ShowDropDown != value)
        {
          this.showDropDown = value;
          this.OnShowDropDownChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Methods

    public void LoadEnvironmentVariables()
    {
      // AddSeparator adds nothing to an empty collection, so a separator comes before the
      // variables submenu only when earlier items exist.
      this.Items.AddSeparator();

      MenuButtonItem parent = this.Items.Add(StringTable.bgv(19920));
      System.Collections.IDictionary variables = Environment.GetEnvironmentVariables();
      // Keys are sorted with the default string comparer, so the submenu lists variables
      // alphabetically whatever order GetEnvironmentVariables returns them in.
      IEnumerable<string> keys = variables.Keys.Cast<string>().OrderBy(r => r);

      foreach (string key in keys)
      {
        // Wraps the name in the same StringTable string on both sides. The full wrapped text goes
        // to Tag, while the caption and the value in the shortcut column pass through
        // Truncate(25).
        string text = StringTable.bgv(19953) + key + StringTable.bgv(19953);

        parent.Items.Add(new MenuButtonItem
        {
          Text = text.Truncate(25),
          Tag = text,
          ShortcutKeyDisplayString = StringTable.bgv(19757) + variables[key].ToString().Truncate(25) + StringTable.bgv(19660)
        });
      }
    }

    /// <summary>
    /// Adds one top-level item per pair, in the dictionary's enumeration order. Value is the
    /// caption, and Key formatted through a StringTable pattern becomes both Tag and the
    /// shortcut-column text.
    /// </summary>
    public void LoadMenu(IDictionary<string, string> values)
    {
      foreach (KeyValuePair<string, string> pair in values)
      {
        string header;

        header = string.Format(StringTable.bgv(19666), pair.Key);

        this.Items.Add(new MenuButtonItem
        {
          Text = pair.Value,
          Tag = header,
          ShortcutKeyDisplayString = header
        });
      }
    }
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);

      if (contextMenu != null)
      {
        contextMenu.Dispose();
      }
    }

    /// <summary>
    /// Opening is raised before the visibility check, so its handlers can add, remove or hide items
    /// and change what this click shows. If no item is visible, no menu appears.
    /// </summary>
    protected override void OnClick(EventArgs e)
    {
      base.OnClick(e);

      this.OnOpening(e);

      if (this.Items.Any(x => x.Visible))
      {
        if (contextMenu == null)
        {
          contextMenu = new ContextMenuStrip();
        }

        // The reused strip is emptied each time so the menu mirrors the current Items and their
        // Checked and Enabled state.
        contextMenu.Items.Clear();

        this.AddMenuItems(contextMenu.Items, this.Items.Where(x => x.Visible));

        // Shown at the button's bottom-left corner in client coordinates, so the menu drops
        // directly below it.
        contextMenu.Show(this, new Point(0, this.ClientSize.Height));
      }
    }

    protected virtual void OnMenuCheckedChanged(MenuButtonEventArgs e)
    {
      EventHandler<MenuButtonEventArgs> handler = (EventHandler<MenuButtonEventArgs>)this.Events[EventMenuCheckedChanged];

      handler?.Invoke(this, e);
    }

    protected virtual void OnMenuClick(MenuButtonEventArgs e)
    {
      EventHandler<MenuButtonEventArgs> handler = (EventHandler<MenuButtonEventArgs>)this.Events[EventMenuClick];

      handler?.Invoke(this, e);
    }

    protected virtual void OnOpening(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[EventOpening];

      handler?.Invoke(this, e);
    }

    protected override void OnPaint(PaintEventArgs pevent)
    {
      base.OnPaint(pevent);

      if (this.ShowDropDown)
      {
        // Uses a font 2 points larger than the button's. The glyph is right-aligned with 3 pixels
        // of padding and centred vertically. For example, a 100x30 client area and a 12x16 glyph
        // give x = 100 - (12 + 3) = 85 and y = (30 - 16) / 2 = 7. Disabled buttons draw it in
        // GrayText.
        using (Font font = FontFactory.Create(StringTable.bgv(19698), this.Font.SizeInPoints + 2f))
        using (SolidBrush brush = new SolidBrush(this.Enabled ? this.ForeColor : SystemColors.GrayText))
        {
          SizeF size = pevent.Graphics.MeasureString(StringTable.bgv(19593), font);
          int arrowPadding = 3;
          pevent.Graphics.DrawString(StringTable.bgv(19593), font, brush, this.ClientSize.Width - (size.Width + arrowPadding), (this.ClientSize.Height - size.Height) / 2F);
        }
      }
    }

    protected virtual void OnShowDropDownChanged(EventArgs e)
    {
      // Repaints so the arrow appears or disappears at once.
      this.Invalidate();
      EventHandler handler = (EventHandler)this.Events[EventShowDropDownChanged];

      handler?.Invoke(this, e);
    }
    /// <summary>
    /// OnClick filters only the top-level list by Visible, so nested items reached through the
    /// recursion are added whether visible or not. An item whose Text equals the StringTable entry
    /// compared here becomes a ToolStripSeparator and gets no handlers or children.
    /// </summary>
    private void AddMenuItems(ToolStripItemCollection collection, IEnumerable<MenuButtonItem> items)
    {
      foreach (MenuButtonItem item in items)
      {
        if (item.Text != StringTable.bgv(19490))
        {
          // Tag keeps the source MenuButtonItem so that the click and check handlers can map the
          // ToolStripMenuItem back to it.
          ToolStripMenuItem menu = new ToolStripMenuItem
          {
            Text = item.Text,
            Tag = item,
            Enabled = item.Enabled,
            Checked = item.Checked,
            CheckOnClick = item.CheckOnClick,
            ShortcutKeyDisplayString = item.ShortcutKeyDisplayString
          };

          collection.Add(menu);

          menu.Click += this.MenuItemClickHandler;
          menu.CheckedChanged += this.MenuItemCheckedChangedHandler;

          if (item.Items != null)
          {
            this.AddMenuItems(menu.DropDownItems, item.Items);
          }
        }
        else
        {
          collection.Add(new ToolStripSeparator());
        }
      }
    }

    private void MenuItemCheckedChangedHandler(object sender, EventArgs e)
    {
      ToolStripMenuItem item = (ToolStripMenuItem)sender;
      MenuButtonItem customItem = (MenuButtonItem)item.Tag;
      // Copies the new state back to the MenuButtonItem. Without this, the next rebuild in OnClick
      // would restore the old Checked value.
      customItem.Checked = item.Checked;

      this.OnMenuCheckedChanged(new MenuButtonEventArgs(customItem));
    }

    private void MenuItemClickHandler(object sender, EventArgs e)
    {
      ToolStripItem item = (ToolStripItem)sender;
      MenuButtonItem customItem = (MenuButtonItem)item.Tag;

      // The button-level MenuClick fires before the item's own Click handlers.
      this.OnMenuClick(new MenuButtonEventArgs(customItem));

      customItem.RaiseClick(e);
    }

    #endregion
  }
}
