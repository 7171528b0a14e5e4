/*
 * Command that launches the URI from CyotekUri.GetCreateIssueUri through OpenWebPageCommand, with
 * no launch options, accelerator p and a small image.
 */
using Cyotek.Web;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public sealed class OpenCyotekBugReportWebPageCommand : OpenWebPageCommand
  {
    public OpenCyotekBugReportWebPageCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(4170), CyotekUri.GetCreateIssueUri())
    {
      this.Accelerator = 'p';
      this.SmallImageName = StringResourceLoader.LookupString(3902);
    }
  }
}
