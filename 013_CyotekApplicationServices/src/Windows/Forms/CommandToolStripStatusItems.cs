using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
    /// <summary>
    /// Item collection for a status bar; every item it creates is tagged with the StatusBar type.
    /// </summary>
    public class CommandToolStripStatusItems : CommandToolStripItems
    {
        #region Constants

        /// <summary>
        /// The context menu of the status bar and tool strip panels (the menu manager's toolbars menu).
        /// </summary>
        public const string ContextMenuName = "toolbars";

        #endregion

        #region Constructors

        /// <summary>
        /// Top-level collection with no owning item.
        /// </summary>
        public CommandToolStripStatusItems(IApplication application, ToolStripItemCollection host)
          : this(application, host, null)
        {
        }

        public CommandToolStripStatusItems(IApplication application, ToolStripItemCollection host, ICommandBarItem owner)
          : base(application, host, CommandBarItemType.StatusBar, owner)
        {
        }

        #endregion
    }
}
