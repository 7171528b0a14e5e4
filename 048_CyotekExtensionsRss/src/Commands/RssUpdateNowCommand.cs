/*
 * A command that runs the base execution step and then requests a refresh from the registered RSS
 * extension, which it finds in the application's extension registry.
 */
namespace Cyotek.Extensions.Rss.Commands
{
  using Cyotek.ApplicationServices;
  using Cyotek.ApplicationServices.Commands;

  [AutoRegister]
  public class RssUpdateNowCommand : Command
  {
    #region Constructors

    public RssUpdateNowCommand(IApplication application)
      : base(application, "RssUpdateNow")
    {
      this.Accelerator = 'u';
    }

    #endregion Constructors

    #region Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);
      // RequestRefresh takes no arguments, so the command's own arguments reach only the base
      // step.
      this.Application.Configuration.ExtensionRegistry.GetExtension<RssExtension>().RequestRefresh();
    }

    #endregion Methods
  }
}
