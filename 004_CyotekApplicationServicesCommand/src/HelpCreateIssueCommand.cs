/*
 * Help command that opens the page for reporting an issue. GetUri builds its address from
 * Web.CyotekUri.
 */
using System;

namespace Cyotek.ApplicationServices.Commands
{
  [AutoLoad]
  [Localizable(true)]
  public sealed class HelpCreateIssueCommand : OpenWebPageCommand
  {
    #region  Constructors

    public HelpCreateIssueCommand()
      : base(Constants.CommandHelpCreateIssue)
    {
      this.SmallImageName = @"SmallImages/create-issue.png";
      this.Accelerator = 'b';
    }

    #endregion

    protected override Uri GetUri()
    {
      // The Uri constructor throws UriFormatException if the returned string is not a valid
      // absolute URI.
      return new Uri(Web.CyotekUri.GetCreateIssueUri());
    }
  }
}
