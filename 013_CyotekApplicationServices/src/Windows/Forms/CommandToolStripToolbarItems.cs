/*
 * Toolbar variant of the command tool strip item collection. Both constructors pass the Toolbar
 * item type to the base, and the two-argument constructor supplies a null owner.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class CommandToolStripToolbarItems : CommandToolStripItems
  {
    #region  Constructors

    public CommandToolStripToolbarItems(IApplication application, ToolStripItemCollection host)
      : this(application, host, null)
    {
    }

    public CommandToolStripToolbarItems(IApplication application, ToolStripItemCollection host, ICommandBarItem owner)
      : base(application, host, CommandBarItemType.Toolbar, owner)
    {
    }

    #endregion
  }
}
