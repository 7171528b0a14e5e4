/*
 * Command that launches CyotekUri.GetPrivacyPolicyUri through OpenWebPageCommand with accelerator
 * o and no launch options.
 */
using Cyotek.Web;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public sealed class OpenCyotekPrivacyPolicyWebPage : OpenWebPageCommand
  {
    public OpenCyotekPrivacyPolicyWebPage(IApplication application)
      : base(application, StringResourceLoader.LookupString(5328), CyotekUri.GetPrivacyPolicyUri())
    {
      this.Accelerator = 'o';
    }
  }
}
