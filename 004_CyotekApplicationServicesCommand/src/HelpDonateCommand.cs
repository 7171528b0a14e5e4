/*
 * Help command that opens the donation page. Its address comes from Web.CyotekUri through GetUri.
 */
using System;

namespace Cyotek.ApplicationServices.Commands
{
  [AutoLoad]
  [Localizable(true)]
  public sealed class HelpDonateCommand : OpenWebPageCommand
  {
    #region  Constructors

    public HelpDonateCommand()
      : base(Constants.CommandHelpCreateDonate)
    {
      this.SmallImageName = @"SmallImages/donate.png";
      this.Accelerator = 'd';
    }

    #endregion

    protected override Uri GetUri()
    {
      return new Uri(Web.CyotekUri.GetDonateUri());
    }
  }
}
