/*
 * Edit command bound to the Print application action, named "print". Besides the icon, accelerator
 * and tooltip, it assigns Ctrl+P as the shortcut.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class PrintCommand : EditCommand
  {
    #region  Constructors 

    public PrintCommand(IApplication application)
      : base(application, "print", ApplicationAction.Print)
    {
      this.SmallImageName = "CyotekPrint";
      this.Accelerator = 'p';
      this.ShortcutKeys = Keys.P | Keys.Control;
      this.ToolTipText = "Print file";
    }

    #endregion
  }
}
