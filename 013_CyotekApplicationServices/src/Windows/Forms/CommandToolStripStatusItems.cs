using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
    /// <summary>
    /// Item collection for a status bar; every item it creates is tagged with the StatusBar type.
    /// </summary>
    public class CommandToolStripStatusItems : CommandToolStripItems
    {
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
