/*
 * Command that launches the URI from CyotekUri.GetForumUri through OpenWebPageCommand, with no
 * launch options, accelerator m and a small image.
 */
using Cyotek.Web;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public sealed class OpenCyotekForumsWebPageCommand : OpenWebPageCommand
  {
    public OpenCyotekForumsWebPageCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(4040), CyotekUri.GetForumUri())
    {
      this.Accelerator = 'm';
      this.SmallImageName = StringResourceLoader.LookupString(4092);
    }
  }
}
