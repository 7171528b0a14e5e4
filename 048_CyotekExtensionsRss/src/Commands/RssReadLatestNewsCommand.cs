/*
 * A command that runs the base execution step and then asks the application to open a fixed news
 * page address. Its menu image is the read-latest-news bitmap from the embedded icon resources.
 */
namespace Cyotek.Extensions.Rss.Commands
{
  using Cyotek.ApplicationServices;
  using Cyotek.ApplicationServices.Commands;

  [AutoRegister]
  public class RssReadLatestNewsCommand : Command
  {
    #region Constructors

    public RssReadLatestNewsCommand(IApplication application)
      : base(application, "RssReadLatestNews")
    {
      this.Accelerator = 'r';
      // Each read of RssIcons.ReadLatestNewsIcon fetches the bitmap from the resource manager
      // again, so this assignment takes one snapshot of it.
      this.SmallImage = RssIcons.ReadLatestNewsIcon;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);
      this.Application.LaunchUri(new System.Uri("https://www.vendor.example/blog/news?_source=Internal"));
    }

    #endregion Methods
  }
}
