/*
 * Fills a menu item's drop-down with the paths from a recent-files command's list, one numbered
 * item per path, and runs the command with an item's path when it is clicked. A Changed event on
 * the list only marks the menu as stale. The rebuild waits until the drop-down opens, and then
 * reuses, retitles, trims or appends items. An empty list shows one disabled placeholder.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class MruCommandToolStripMenuItem : CommandToolStripMenuItem
  {
    #region Instance Fields

    /// <summary>
    /// True when the items must be rebuilt before the drop-down next opens.
    /// </summary>
    private bool _first;

    /// <summary>
    /// Path count at the last rebuild; -1 never matches a real count.
    /// </summary>
    private int _lastCount;

    #endregion

    #region Constructors

    public MruCommandToolStripMenuItem(RecentFilesCommand command)
      : base(command)
    {
      _first = true;
      _lastCount = -1;
      RecentFiles.Changed += this.RecentFilesChangedHandler;
      this.BuildRecentFiles();
    }

    #endregion

    #region Properties

    protected Cyotek.MostRecentlyUsed RecentFiles => ((RecentFilesCommand)this.Command).RecentFiles;

    #endregion

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Command is checked first because RecentFiles dereferences it.
        Cyotek.MostRecentlyUsed recentFiles = this.Command != null ? this.RecentFiles : null;

        if (recentFiles != null)
        {
          recentFiles.Changed -= this.RecentFilesChangedHandler;
        }
      }

      base.Dispose(disposing);
    }

    private void BuildRecentFiles()
    {
      var recentFiles = this.RecentFiles;
      var count = recentFiles.Count;
      // True when the drop-down holds exactly one disabled item, which is taken to be the
      // placeholder.
      var addPlaceholder = this.DropDownItems.Count == 1 && !this.DropDownItems[0].Enabled;

      if (count == 0)
      {
        if (!addPlaceholder)
        {
          // Click handlers are detached before each item is removed and disposed.
          while (this.DropDownItems.Count > 0)
          {
            var item = this.DropDownItems[0];

            item.Click -= this.RecentFilesItemClickedHandler;
            this.DropDownItems.RemoveAt(0);
            item.Dispose();
          }

          ToolStripMenuItem placeholderItem = new ToolStripMenuItem("(No recent items)");

          this.DropDownItems.Add(placeholderItem);
          placeholderItem.Enabled = false;
        }
      }
      else
      {
        if (addPlaceholder)
        {
          // The placeholder is removed first so that item indexes line up with list indexes.
          var placeholderItem = this.DropDownItems[0];

          this.DropDownItems.RemoveAt(0);
          placeholderItem.Dispose();
        }

        var existing = this.DropDownItems.Count;

        // With three items shown and five paths, three items are reused and two appended; with
        // five items shown and two paths, two are reused and three removed.
        for (var i = 0; i < Math.Min(existing, count); i++)
        {
          var item = (ToolStripMenuItem)this.DropDownItems[i];
          var path = recentFiles[i];

          if (!string.Equals(path, item.Tag as string, StringComparison.Ordinal))
          {
            item.Text = this.FormatMenuItemText(i, path);
            item.Tag = path;
          }
        }

        while (this.DropDownItems.Count > count)
        {
          var item = this.DropDownItems[count];

          item.Click -= this.RecentFilesItemClickedHandler;
          this.DropDownItems.RemoveAt(count);
          item.Dispose();
        }

        for (var i = existing; i < count; i++)
        {
          ToolStripMenuItem item;
          var path = recentFiles[i];

          item = new ToolStripMenuItem();
          item.Text = this.FormatMenuItemText(i, path);
          item.Tag = path;
          item.Click += this.RecentFilesItemClickedHandler;

          this.DropDownItems.Add(item);
        }
      }

      _lastCount = recentFiles.Count;
      _first = false;
    }

    /// <summary>
    /// Rebuilding before base.OnDropDownShow lets the drop-down open with current items.
    /// </summary>
    protected override void OnDropDownShow(EventArgs e)
    {
      if (_first || _lastCount != this.RecentFiles.Count)
      {
        this.BuildRecentFiles();
      }

      base.OnDropDownShow(e);
    }

    /// <summary>
    /// Tag holds the full path, while Text may be truncated.
    /// </summary>
    private void RecentFilesItemClickedHandler(object sender, EventArgs e)
    {
      ((RecentFilesCommand)this.Command).Execute(CommandSource.InterfaceElement, ((ToolStripMenuItem)sender).Tag.ToString());
    }

    private void RecentFilesChangedHandler(object sender, EventArgs e)
    {
      _first = true;
    }

    private string FormatMenuItemText(int index, string path)
    {
      string result;

      result = RenderSupport.TruncateByWidth(path, this.Font);

      // Indexes 0 to 8 get mnemonics &1 to &9, index 9 uses the 0 in 10, and later items have no
      // mnemonic; index 2 gives "&3" plus the separator and the path.
      if (index < 9)
      {
        result = "&" + (index + 1) + UiConstants.MenuItemCaptionSeperator + result;
      }
      else if (index == 9)
      {
        result = "1&0 " + result;
      }
      else
      {
        result = (index + 1) + UiConstants.MenuItemCaptionSeperator + result;
      }

      return result;
    }

    #endregion
  }
}
