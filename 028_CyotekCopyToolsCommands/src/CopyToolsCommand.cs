/*
 * Shared base for the tool's commands that gives them the host application through its copy-tools
 * interface.
 */
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;

namespace Cyotek.CopyTools.Commands
{
  [AutoLoad]
  public abstract class CopyToolsCommand : CommandBase
  {
    #region  Constructors

    protected CopyToolsCommand(string name)
      : base(name)
    {
    }

    #endregion

    #region  Properties

    /// <summary>
    /// The cast runs on every access, so it throws if the base Application does not implement
    /// ICopyToolsApplication.
    /// </summary>
    public new ICopyToolsApplication Application => (ICopyToolsApplication)base.Application;

    #endregion
  }
}
