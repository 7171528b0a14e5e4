/*
 * Shows an AboutDialog2 modally, owned by the application window.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoBind]
  public class PluginManagerCommand : Command
  {
    public PluginManagerCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(5102))
    {
      this.Accelerator = 'u';
      this.SmallImageName = StringResourceLoader.LookupString(5047);
    }

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      // The using block disposes the dialog once ShowDialog returns, and also if ShowDialog
      // throws.
      using (AboutDialog2 plugMan = new AboutDialog2(base.Application))
      {
        plugMan.ShowDialog(base.Application.GetApplicationWindow());
      }
    }
  }
}
