/*
 * Restarts the application through IApplication.Restart after the base Execute runs.
 */
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [Localizable(false)]
  public class RestartCommand : Command
  {
    public RestartCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(4743))
    {
      // This is a bit of a hack since we need to format it
      base.Text = string.Format(application.GetLocalizedString(StringResourceLoader.LookupString(4743), 'r'), application.ApplicationName);
    }

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      base.Application.Restart();
    }
  }
}
