/*
 * Declares a menu strip that adds nothing to the base MenuStrip and is kept out of the designer
 * toolbox.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  [ToolboxItem(false)]
  public partial class CommandMenuStrip : Cyotek.Windows.Forms.MenuStrip
  {
    #region Constructors

    public CommandMenuStrip()
    {
    }

    #endregion
  }
}
