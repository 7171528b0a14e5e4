/*
 * Base for the program's commands, giving typed access to the application and its active project.
 */
namespace Cyotek.Slicr.ApplicationServices.Commands
{
  [Cyotek.ApplicationServices.AutoLoad]
  public abstract class SlicrCommand
    : Cyotek.ApplicationServices.CommandBase
  {
    #region Constructors

    protected SlicrCommand(string name)
      : base(name)
    {
    }

    #endregion

    #region Properties

    protected ISlicrApplication Application
    {
      // The cast assumes the host application implements ISlicrApplication; any other type throws
      // InvalidCastException.
      get { return (ISlicrApplication) base.Application; }
    }

    protected SlicrProject Project
    {
      get { return this.Application.ActiveProject; }
    }

    #endregion
  }
}
