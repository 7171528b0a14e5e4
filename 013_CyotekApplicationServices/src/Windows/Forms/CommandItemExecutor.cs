/*
 * Runs a command for a clicked tool strip item only when every gate passes: both arguments are
 * non-null, the command's State has the Enabled flag, Validate returns true, and the item's parent
 * item, if any, is enabled.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  internal static class CommandItemExecutor
  {
    #region Methods

    public static void ExecuteIfEnabled(ToolStripItem menuItem, ICommand command, CommandSource source)
    {
      if (command != null && menuItem != null)
      {
        IVisualComponent commandInstance;

        commandInstance = command;
        if ((commandInstance.State & VisualComponentState.Enabled) != 0)
        {
          ToolStripItem toolStripItem;

          toolStripItem = menuItem;
          if (command.Validate())
          {
            if (toolStripItem.OwnerItem == null || toolStripItem.OwnerItem.Enabled)
            {
              command.Execute(source);
            }
          }
        }
      }
    }

    #endregion
  }
}
