/*
 * Command that launches CyotekUri.GetSupportUri through OpenWebPageCommand with accelerator t and
 * no launch options.
 */
using Cyotek.Web;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public sealed class OpenCyotekTechnicalSupportWebPage : OpenWebPageCommand
  {
    public OpenCyotekTechnicalSupportWebPage(IApplication application)
      : base(application, StringResourceLoader.LookupString(5375), CyotekUri.GetSupportUri())
    {
      this.Accelerator = 't';
    }
  }
}
