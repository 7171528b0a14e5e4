/*
 * Keeps a menu item's dropdown in step with the file list held by the base class. After each
 * successful add, each remove and each clear, the dropdown is rebuilt or emptied. Load makes one
 * child item per entry, with numbered access keys, the file name in Tag and the shared click
 * handler attached.
 */
namespace Cyotek.Windows.Forms
{
  using System;
  using System.Windows.Forms;

  public class ToolStripMenuItemMru : MostRecentlyUsed
  {
    #region Fields

    private readonly EventHandler _fileMenuHandler;
    private readonly ToolStripMenuItem _fileMenu;

    #endregion

    #region Constructors

    public ToolStripMenuItemMru(ToolStripMenuItem menu, EventHandler menuHandler)
      : this("ToolStripMenuItemMru", menu, menuHandler)
    {
    }

    public ToolStripMenuItemMru(string name, ToolStripMenuItem menu, EventHandler menuHandler)
      : base(name)
    {
      if (menu == null)
      {
        throw new ArgumentException("menu");
      }

      if (menuHandler == null)
      {
        throw new ArgumentException("menuHandler");
      }

      this.UpdateRecentDocuments = true;
      _fileMenuHandler = menuHandler;
      _fileMenu = menu;
      this.Maximum = 30;

      // Both fields must be set before this call, because Load fills _fileMenu and attaches
      // _fileMenuHandler.
      this.Load();
    }

    #endregion

    #region Methods

    public override bool Add(string file)
    {
      bool result;

      result = base.Add(file);

      if (result)
      {
        this.Load();
      }

      return result;
    }

    public override void Clear()
    {
      base.Clear();
      _fileMenu.DropDownItems.Clear();
    }

    public override void Load()
    {
      base.Load();

      // Clearing first stops repeated loads from duplicating items.
      _fileMenu.DropDownItems.Clear();
      int count;
      count = 0;
      foreach (string fileName in this)
      {
        ToolStripMenuItem item;
        string text;

        count++;

        item = new ToolStripMenuItem();
        // Entries 1 to 9 get "&n" as their access key, and entry 10 gets "1&0", making 0 its key.
        // The eleventh and later entries show only the file name.
        if (count < 10)
        {
          text = string.Format("&{0} {1}", count, fileName);
        }
        else if (count == 10)
        {
          text = string.Format("1&0 {0}", fileName);
        }
        else
        {
          text = fileName;
        }

        item.Text = text;
        // Tag keeps the raw file name so the click handler can read it without parsing the
        // numbered text.
        item.Tag = fileName;
        item.Click += _fileMenuHandler;

        _fileMenu.DropDownItems.Add(item);
      }

      // Disables the menu when there are no entries.
      _fileMenu.Enabled = _fileMenu.DropDownItems.Count != 0;
    }

    public override void Remove(string fileName)
    {
      base.Remove(fileName);
      this.Load();
    }

    #endregion
  }
}
