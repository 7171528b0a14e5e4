/*
 * On first launch, replaces this command's own menu entry with one entry for each registered
 * viewer. The viewers are inserted at the placeholder's position, sorted by type and then by order
 * index. Each entry's click goes to OnItemClick, which activates the viewer by its name. Menu must
 * be set before initialization, or no entries are built.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoLoad]
  [Localizable(false)]
  public class ViewListCommand : CommandBase
  {
    #region  Fields 

    private IMenu _menu;

    #endregion

    #region  Constructors 

    public ViewListCommand()
      : base("viewList")
    {
    }

    #endregion

    #region  Properties 

    public IMenu Menu
    {
      get { return _menu; }
      set { _menu = value; }
    }

    #endregion

    #region  Methods 

    /// <inheritdoc />
    protected override void OnInitialize(StartupMode initializationMode)
    {
      base.OnInitialize(initializationMode);

      // This runs only when the FirstLaunch flag is among the startup mode flags.
      if ((initializationMode & StartupMode.FirstLaunch) != 0)
      {
        IMenu item;

        item = this.Menu;

        if (item != null)
        {
          int index;

          // The placeholder's index is read first, then the item is removed, so the viewer entries
          // take its slot.
          index = item.GetIndexOf(this);

          item.MenuItems[index].Remove();

          foreach (IViewer view in this.Application.Views.OrderBy(v => v.Type).ThenBy(v => v.OrderIndex))
          {
            IMenuItem menuItem;

            menuItem = item.InsertMenuItem(index, view.Name, view.Text, view.SmallImage, this.OnItemClick);
            menuItem.ShortcutKeys = view.ShortcutKeys;

            // Advancing the index keeps the sorted order. For example, a placeholder at 2 with
            // three viewers fills slots 2, 3 and 4 and leaves index at 5.
            index++;
          }

          ToolStripMenuItem toolStripItem;

          toolStripItem = item as ToolStripMenuItem;

          if (toolStripItem != null)
          {
            bool previousIsSeparator;
            bool nextIsSeparator;

            // With no viewers inserted, index is still the removed placeholder's slot, so these
            // checks test the neighbours it left behind. When viewers were inserted, index - 1 is
            // the last of them.
            previousIsSeparator = index > 1 && toolStripItem.DropDownItems[index - 1] is ToolStripSeparator;
            nextIsSeparator = index < toolStripItem.DropDownItems.Count && toolStripItem.DropDownItems[index] is ToolStripSeparator;

            if (previousIsSeparator && nextIsSeparator)
            {
              // Removing one of two adjacent separators avoids a doubled divider.
              toolStripItem.DropDownItems.RemoveAt(index);
            }
          }
        }
      }
    }

    private void OnItemClick(object sender, EventArgs e)
    {
      IMenuItem item;

      // The cast relies on sender being one of the items created above, whose Name is the viewer
      // name passed to ActivateView.
      item = (IMenuItem)sender;
      this.Application.ActivateView(item.Name);
    }

    #endregion
  }
}
