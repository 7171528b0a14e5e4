/*
 * Refresh command bound to F5 with accelerator 'f', passing ApplicationAction.RefreshView and
 * WindowType.All to the ApplicationActionCommand base and leaving execution to it.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Properties;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class ViewRefreshCommand : ApplicationActionCommand
  {
    #region  Constructors

    public ViewRefreshCommand(IApplication application)
      : base(application, Resources.ViewRefreshCommand_Name, WindowType.All, ApplicationAction.RefreshView)
    {
      this.Accelerator = 'f';
      this.SmallImageName = Resources.ViewRefreshCommand_SmallImageName;
      this.ShortcutKeys = Keys.F5;
    }

    #endregion  Constructors
  }
}
