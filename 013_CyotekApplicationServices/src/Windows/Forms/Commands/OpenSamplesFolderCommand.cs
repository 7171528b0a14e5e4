/*
 * Opens the configured samples folder in Windows Explorer.
 */
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class OpenSamplesFolderCommand : Command
  {
    public OpenSamplesFolderCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(5346))
    {
      this.Accelerator = 's';
      // Enabled reflects whether the samples directory existed when the command was constructed.
      // The constructor reads Configuration.SamplesPath, so the configuration must already be
      // available at that point.
      this.Enabled = System.IO.Directory.Exists(base.Application.Configuration.SamplesPath);
    }

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      Cyotek.Windows.Forms.WindowsExplorer.OpenFolderInExplorer(base.Application.Configuration.SamplesPath);
    }
  }
}
