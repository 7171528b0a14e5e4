/*
 * Produces combo box drop-down entries for a command-bar item collection through the CreateItem
 * factory hook. DropDownList and Command both yield a CommandToolStripComboBoxDropDownItem with
 * only name and text copied; the tooltip, image, shortcut and command arguments are not used.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class CommandToolStripComboBoxDropDownItemCollection : CommandBarItems
  {
    protected override ICommandBarItem CreateItem(CommandBarItemType type, string name, string text, string toolTipText, Image image, Keys shortcutKeys, EventHandler onClick, ICommand command)
    {
      ICommandBarItem item;

      switch (type)
      {
        case CommandBarItemType.DropDownList:
        case CommandBarItemType.Command:
          item = new CommandToolStripComboBoxDropDownItem
          {
            Name = name,
            Text = text
          };

          if (onClick != null)
          {
            item.Click += onClick;
          }
          break;
        default:
          // Any other type fails, and the exception reports its numeric value.
          throw new InvalidEnumArgumentException(nameof(type), (int)type, typeof(CommandBarItemType));
      }

      return item;
    }
  }
}
