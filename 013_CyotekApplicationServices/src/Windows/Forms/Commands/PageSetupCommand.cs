/*
 * Edit command bound to the PageSetup application action, named "pageSetup", with its icon and 'u'
 * as menu accelerator.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class PageSetupCommand : EditCommand
  {
    #region  Constructors 

    public PageSetupCommand(IApplication application)
      : base(application, "pageSetup", ApplicationAction.PageSetup)
    {
      this.SmallImageName = "CyotekPagesSetup";
      this.Accelerator = 'u';
    }

    #endregion
  }
}
