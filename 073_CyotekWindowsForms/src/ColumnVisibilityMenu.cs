/*
 * A context menu for a ListView that lets the user hide, restore and auto-size its columns. The
 * constructor places fixed commands around two separators and subscribes to ColumnWidthChanged so
 * the last visible width of each column is remembered. ShowFromMessage turns the coordinates
 * packed in a message lParam into client coordinates, finds the column under that point, rebuilds
 * the per-column check items between the separators when the column count has changed, and then
 * shows the menu. A column counts as hidden when its width is 1 or less; toggling its item sets
 * the width to zero or restores the remembered width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Win32;

namespace Cyotek.Windows.Forms
{
  internal sealed class ColumnVisibilityMenu : ContextMenuStrip
  {
    #region Instance Fields

    private readonly ToolStripSeparator _columnsEndSeparator;

    private readonly ToolStripSeparator _columnsStartSeparator;

    private readonly ListView _listView;

    private readonly ToolStripMenuItem _autoSizeColumnMenuItem;

    /// <summary>
    /// Number of column items currently between the separators; it starts at 0, so the first
    /// UpdateColumnItems call builds them whenever the list has columns.
    /// </summary>
    private int _columnCount;

    /// <summary>
    /// Last width above 1 seen for each column index, used to restore a hidden column; values
    /// captured at construction may be 0.
    /// </summary>
    private int[] _columnWidths;

    #endregion

    #region Constructors

    public ColumnVisibilityMenu(ListView listView)
    {
      this._listView = listView;

      this._autoSizeColumnMenuItem = new ToolStripMenuItem(TranslationProvider.TranslateWithFallback(ListViewExLocalization.TranslationKeyCommandsAutoSizeColumns, 's', ListViewExLocalization.AutoSizeColumnsText), null, this.AutoSizeColumnClickHandler);

      this._columnsStartSeparator = new ToolStripSeparator();
      this._columnsEndSeparator = new ToolStripSeparator();

      this.Items.Add(this._autoSizeColumnMenuItem);
      this.Items.Add(new ToolStripMenuItem(TranslationProvider.TranslateWithFallback(ListViewExLocalization.TranslationKeyCommandsAutoSizeAllColumns, 'a', ListViewExLocalization.AutoSizeAllColumnsText), null, this.AutoSizeAllColumnsClickHandler));
      this.Items.Add(this._columnsStartSeparator);
      this.Items.Add(this._columnsEndSeparator);
      this.Items.Add(new ToolStripMenuItem(TranslationProvider.TranslateWithFallback(ListViewExLocalization.TranslationKeyCommansShowColumns, 'm', ListViewExLocalization.ShowColumnsText), null, this.ShowColumnsClickHandler) { Enabled = false });

      // Removed again in Dispose so the list no longer calls into a disposed menu.
      this._listView.ColumnWidthChanged += this.ListViewColumnWidthChangedHandler;

      this.StoreColumnWidths();
    }

    #endregion

    #region Instance Methods

    public void ShowFromMessage(IntPtr lParam)
    {
      int x = Win32Interop.LoWord(lParam);
      int y = Win32Interop.HiWord(lParam);
      // PointToClient treats the values as screen coordinates.
      Point location = this._listView.PointToClient(new Point(x, y));
      ColumnHeader column = this.GetColumnAt(location.X);

      this._autoSizeColumnMenuItem.Enabled = column != null;
      // The Tag carries the clicked column to AutoSizeColumnClickHandler.
      this._autoSizeColumnMenuItem.Tag = column;

      this.UpdateColumnItems();
      this.Show(this._listView, location);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this._listView.ColumnWidthChanged -= this.ListViewColumnWidthChangedHandler;
      }

      base.Dispose(disposing);
    }

    private void AutoSizeColumn(int index)
    {
      // Two passes: the first fits the items, the second fits the header text.
      this._listView.AutoResizeColumn(index, ColumnHeaderAutoResizeStyle.ColumnContent);
      this._listView.AutoResizeColumn(index, ColumnHeaderAutoResizeStyle.HeaderSize);
    }

    private void UpdateColumnItems()
    {
      ToolStripItemCollection items = this.Items;
      ListView.ColumnHeaderCollection columns = this._listView.Columns;
      int start = items.IndexOf(this._columnsStartSeparator) + 1;

      // Items are rebuilt only when the count differs; with an unchanged count the loop below
      // refreshes text and check state in place. StoreColumnWidths runs here so the width array
      // length matches the new count.
      if (columns.Count != this._columnCount)
      {
        this.ClearColumnItems();
        this.StoreColumnWidths();

        this._columnCount = columns.Count;

        for (int i = 0; i < this._columnCount; i++)
        {
          ToolStripMenuItem item = new ToolStripMenuItem(null, null, this.ColumnMenuItemClickHandler) { Tag = i };

          items.Insert(start + i, item);
        }
      }

      for (int i = 0; i < this._columnCount; i++)
      {
        ColumnHeader column = columns[i];
        ToolStripMenuItem item = (ToolStripMenuItem)items[start + i];

        item.Text = column.Text;
        item.Checked = column.Width > 1;
      }
    }

    private void ColumnMenuItemClickHandler(object sender, EventArgs e)
    {
      ToolStripMenuItem item = sender as ToolStripMenuItem;

      if (item != null && item.Tag is int)
      {
        int index = (int)item.Tag;
        ColumnHeader column = this._listView.Columns[index];

        // Example: a hidden column with a stored width of 120 gets 120 back; with a stored width
        // of 0 (hidden when the widths were captured) it is auto-sized instead.
        if (column.Width < 1)
        {
          int width = this._columnWidths[index];

          if (width > 0)
          {
            column.Width = width;
          }
          else
          {
            this.AutoSizeColumn(index);
          }
        }
        else
        {
          column.Width = 0;
        }
      }
    }

    private void ListViewColumnWidthChangedHandler(object sender, ColumnWidthChangedEventArgs e)
    {
      int width = this._listView.Columns[e.ColumnIndex].Width;

      // Widths of 0 or 1 are not stored, so hiding a column keeps its earlier width for restoring.
      // The length check skips columns added after the array was sized.
      if (width > 1 && e.ColumnIndex < this._columnWidths.Length)
      {
        this._columnWidths[e.ColumnIndex] = width;
      }
    }

    private void StoreColumnWidths()
    {
      ListView.ColumnHeaderCollection columns = this._listView.Columns;

      this._columnWidths = new int[columns.Count];

      for (int i = 0; i < this._columnWidths.Length; i++)
      {
        this._columnWidths[i] = columns[i].Width;
      }
    }

    private ColumnHeader GetColumnAt(int x)
    {
      ListView.ColumnHeaderCollection columns = this._listView.Columns;
      ColumnHeader result = null;

      // Example: widths 100 and 50 with x = 120; the first range 0–100 misses, offset becomes 100,
      // and 100–150 matches the second column.
      for (int offset = 0, i = 0; i < columns.Count; i++)
      {
        ColumnHeader column = columns[i];

        if (NumericExtensions.Between(x, offset, offset + column.Width))
        {
          result = column;

          break;
        }

        offset += column.Width;
      }

      return result;
    }

    private void ShowColumnsClickHandler(object sender, EventArgs e)
    {
    }

    private void ClearColumnItems()
    {
      ToolStripItemCollection items = this.Items;
      int start = items.IndexOf(this._columnsStartSeparator);
      int index = items.IndexOf(this._columnsEndSeparator) - 1;

      // Walks backward from the item just before the end separator to the one just after the start
      // separator, so each removal leaves the indices still to visit unchanged.
      while (index > start)
      {
        items[index].Click -= this.ColumnMenuItemClickHandler;
        items.RemoveAt(index);

        index--;
      }
    }

    private void AutoSizeAllColumnsClickHandler(object sender, EventArgs e)
    {
      // BeginUpdate and EndUpdate batch the redraws, and columns with width 0 are skipped so they
      // stay hidden.
      this._listView.BeginUpdate();

      for (int i = 0; i < this._columnCount; i++)
      {
        if (this._listView.Columns[i].Width > 0)
        {
          this.AutoSizeColumn(i);
        }
      }

      this._listView.EndUpdate();
    }

    private void AutoSizeColumnClickHandler(object sender, EventArgs e)
    {
      ToolStripItem item = sender as ToolStripItem;

      if (item != null)
      {
        ColumnHeader column = item.Tag as ColumnHeader;

        if (column != null)
        {
          this.AutoSizeColumn(column.Index);
        }
      }
    }

    #endregion
  }
}
