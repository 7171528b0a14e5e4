/*
 * A command that runs the base execution step and then marks the selected feeds as read. It does
 * this by looking up the registered RSS extension from the application's extension registry each
 * time it runs.
 */
namespace Cyotek.Extensions.Rss.Commands
{
  using Cyotek.ApplicationServices;
  using Cyotek.ApplicationServices.Commands;

  [AutoRegister]
  public class RssMarkAllAsReadCommand : Command
  {
    #region Constructors

    public RssMarkAllAsReadCommand(IApplication application)
      : base(application, "RssMarkAllAsRead")
    {
      this.Accelerator = 'm';
    }

    #endregion Constructors

    #region Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);
      this.Application.Configuration.ExtensionRegistry.GetExtension<RssExtension>().MarkSelectedFeedsRead();
    }

    #endregion Methods
  }
}
