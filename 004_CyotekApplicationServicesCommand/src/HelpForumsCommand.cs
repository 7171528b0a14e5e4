/*
 * Help command that opens the forums page. Its address comes from Web.CyotekUri through GetUri.
 */
using System;

namespace Cyotek.ApplicationServices.Commands
{
  [AutoLoad]
  [Localizable(true)]
  public sealed class HelpForumsCommand : OpenWebPageCommand
  {
    #region  Constructors

    public HelpForumsCommand()
      : base(Constants.CommandHelpForums)
    {
      this.SmallImageName = @"SmallImages/forums.png";
      this.Accelerator = 'o';
    }
    #endregion

    protected override Uri GetUri()
    {
      return new Uri(Web.CyotekUri.GetForumUri());
    }
  }
}
