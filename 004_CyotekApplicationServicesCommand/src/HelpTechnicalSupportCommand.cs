/*
 * Help command with accelerator t that opens the technical support page from Web.CyotekUri.
 */
using System;

namespace Cyotek.ApplicationServices.Commands
{
  [AutoLoad]
  [Localizable(true)]
  public sealed class HelpTechnicalSupportCommand : OpenWebPageCommand
  {
    #region  Constructors

    public HelpTechnicalSupportCommand()
      : base(Constants.CommandHelpTechnicalSupport)
    {
      this.Accelerator = 't';
    }

    #endregion

    protected override Uri GetUri()
    {
      return new Uri(Web.CyotekUri.GetSupportUri());
    }
  }
}
