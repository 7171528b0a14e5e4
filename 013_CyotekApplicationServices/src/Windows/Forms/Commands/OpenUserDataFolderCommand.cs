/*
 * Opens the configured user data folder in Windows Explorer.
 */
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class OpenUserDataFolderCommand : Command
  {
    public OpenUserDataFolderCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(5305))
    {
      this.Accelerator = 'd';
    }

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);
      
      // Unlike the samples command, this one does not check that the directory exists before
      // opening the path.
      Cyotek.Windows.Forms.WindowsExplorer.OpenFolderInExplorer(base.Application.Configuration.UserDataPath);
    }
  }
}
