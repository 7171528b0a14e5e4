/*
 * Help command that opens the knowledge base page. Its address comes from Web.CyotekUri through
 * GetUri.
 */
using System;

namespace Cyotek.ApplicationServices.Commands
{
  [AutoLoad]
  [Localizable(true)]
  public sealed class HelpKnowledgeBaseCommand : OpenWebPageCommand
  {
    #region  Constructors

    public HelpKnowledgeBaseCommand()
      : base(Constants.CommandHelpKnowledgeBase)
    {
      this.SmallImageName = @"SmallImages/knowledge-base.png";
      this.Accelerator = 'k';
    }

    #endregion

    protected override Uri GetUri()
    {
      return new Uri(Web.CyotekUri.GetKbUri());
    }
  }
}
