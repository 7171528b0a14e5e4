/*
 * A menu item bound to ThemeCommand whose drop-down lists the themes held by the current
 * ThemeManager. The list is rebuilt each time the drop-down is about to show, and the active theme
 * is ticked when it opens. Clicking an entry runs the command with the theme name kept in that
 * item's Tag.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class ThemeCommandToolStripMenuItem : CommandToolStripMenuItem
  {
    #region Constructors

    public ThemeCommandToolStripMenuItem()
      : base(new ThemeCommand())
    {
      this.FillMenu();
    }

    #endregion

    #region Properties

    public ToolStripItemCollection DropDownItems => base.DropDownItems;

    #endregion

    #region Methods

    /// <summary>
    /// Rebuilds from scratch; only the first nine themes get access keys, e.g. index 0 named Dark
    /// becomes "&amp;1 Dark", and index 9 keeps its plain name.
    /// </summary>
    protected virtual void FillMenu()
    {
      this.DropDownItems.Clear();

      IThemeManager manager;

      manager = ServiceManager.Current.ThemeManager;

      if (manager != null && manager.Count != 0)
      {
        for (int i = 0; i < manager.Count; i++)
        {
          ITheme theme;

          theme = manager[i];

          ToolStripMenuItem item;

          item = new ToolStripMenuItem();

          string name;

          name = theme.Name;

          if (i < 9)
          {
            name = $"&{i + 1} {name}";
          }

          item.Text = name;
          item.Click += this.Menu_Click;
          this.DropDownItems.Add(item);
          item.Tag = theme.Name;
        }
      }
      else
      {
        // With no manager or no themes, a single disabled placeholder is added, with no Tag.
        ToolStripMenuItem item;

        item = new ToolStripMenuItem(Strings.ThemesNotAvailableMenu);
        item.Enabled = false;
        this.DropDownItems.Add(item);
      }
    }

    protected override void OnDropDownOpened(EventArgs e)
    {
      IThemeManager themeManager;
      ITheme activeTheme;

      themeManager = ServiceManager.Current.ThemeManager;

      activeTheme = themeManager != null ? themeManager.ActiveTheme : null;

      foreach (ToolStripMenuItem menuItem in this.DropDownItems)
      {
        // && binds tighter than ||: an item is ticked when its Tag equals the active theme's name,
        // or, with no active theme, when it is the first item.
        menuItem.Checked = activeTheme != null && activeTheme.Name == menuItem.Tag.ToString() || activeTheme == null && menuItem == this.DropDownItems[0];
      }

      base.OnDropDownOpened(e);
    }

    protected override void OnDropDownShow(EventArgs e)
    {
      // Filling on each show means themes added or removed since the last opening are listed.
      this.FillMenu();

      base.OnDropDownShow(e);
    }

    /// <summary>
    /// The Tag holds the bare theme name, without the access-key prefix shown in Text.
    /// </summary>
    private void Menu_Click(object sender, EventArgs e)
    {
      ((ThemeCommand)this.Command).Execute(CommandSource.Menu, ((ToolStripMenuItem)sender).Tag.ToString());
    }

    #endregion
  }
}
