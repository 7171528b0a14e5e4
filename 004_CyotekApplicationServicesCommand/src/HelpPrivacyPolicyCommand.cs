/*
 * Help command with accelerator p that opens the privacy policy page from Web.CyotekUri.
 */
using System;

namespace Cyotek.ApplicationServices.Commands
{
  [AutoLoad]
  [Localizable(true)]
  public sealed class HelpPrivacyPolicyCommand : OpenWebPageCommand
  {
    #region  Constructors

    public HelpPrivacyPolicyCommand()
      : base(Constants.CommandHelpPrivacyPolicy)
    {
      this.Accelerator = 'p';
    }

    #endregion

    protected override Uri GetUri()
    {
      return new Uri(Web.CyotekUri.GetPrivacyPolicyUri());
    }
  }
}
