/*
 * Provides the menu flavour of CommandToolStripItems. It creates items of type Menu, optionally
 * under an owning item, and makes top-level menu items overflow as needed.
 */
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms
{
    public class CommandToolStripMenuItems : CommandToolStripItems
    {
        #region Constructors

        /// <summary>
        /// Top-level collection: chains to the main constructor with no owner.
        /// </summary>
        public CommandToolStripMenuItems(IApplication application, ToolStripItemCollection host)
          : this(application, host, null)
        {
        }

        public CommandToolStripMenuItems(IApplication application, ToolStripItemCollection host, ICommandBarItem owner)
          : base(application, host, CommandBarItemType.Menu, owner)
        {
        }

        #endregion

        /// <summary>
        /// Lets the base build the item, then adjusts overflow only for items in a collection
        /// without an owner. Nested drop-down items keep their default overflow.
        /// </summary>
        protected override ICommandBarItem CreateItem(CommandBarItemType type, string name, string text, string toolTipText, Image image, Keys shortcutKeys, System.EventHandler onClick, ICommand command)
        {
            ICommandBarItem item = base.CreateItem(type, name, text, toolTipText, image, shortcutKeys, onClick, command);

            ICommandBarItem owner = this.Owner;
            if (owner == null)
            {
                // The cast assumes the base returns a ToolStripMenuItem for MainMenu and Menu
                // types; for any other type the item is returned untouched.
                if (type == CommandBarItemType.MainMenu || type == CommandBarItemType.Menu)
                {
                    ((ToolStripMenuItem)item).Overflow = ToolStripItemOverflow.AsNeeded;
                }
            }

            return item;
        }
    }
}
