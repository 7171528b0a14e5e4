/*
 * Defines a command that brings the properties window to the front, passing the
 * "ActivateProperties" command name and the properties window key to ActivateWindowCommand; F4
 * triggers it.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class ActivatePropertiesWindowCommand : ActivateWindowCommand
  {
    #region Constructors

    public ActivatePropertiesWindowCommand(IApplication application)
      : base(application, "ActivateProperties", Constants.PropertiesWindowKey)
    {
      this.Accelerator = 'w';
      this.ShortcutKeys = Keys.F4;
      this.SmallImageName = "Icons.Properties.Small.png";
    }

    #endregion
  }
}
