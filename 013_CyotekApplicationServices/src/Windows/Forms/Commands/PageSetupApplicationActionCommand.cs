/*
 * Binds ApplicationAction.PageSetup, for any window type, to a command with accelerator u and a
 * small image taken from the string resources.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class PageSetupApplicationActionCommand : ApplicationActionCommand
  {
    public PageSetupApplicationActionCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(4902), WindowType.Any, ApplicationAction.PageSetup)
    {
      this.Accelerator = 'u';
      this.SmallImageName = StringResourceLoader.LookupString(5062);
    }
  }
}
