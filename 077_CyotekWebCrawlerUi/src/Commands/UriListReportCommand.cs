/*
 * Report command that first lets the base record usage, then opens a URI list report form over the
 * current project's link map using this command's report definition.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriListReportCommand : ReportCommand
  {
    #region Constructors

    public UriListReportCommand(string name, ReportDefinition reportDefinition)
      : base(name, reportDefinition)
    { }

    #endregion Constructors

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The project comes from the global service manager rather than this command's container,
      // and the form is disposed after Run returns.
      using (UriListReportForm form = new UriListReportForm(ServiceManager.Current.GetService<WebCrawlerProject>().LinkMap, this.ReportDefinition))
      {
        form.Run();
      }
    }
  }
}
