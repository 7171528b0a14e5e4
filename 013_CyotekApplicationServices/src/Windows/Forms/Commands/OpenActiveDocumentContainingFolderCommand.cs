/*
 * Abstract command for acting on the folder of the active window's file. Subclasses implement
 * Shell, which receives the path that ActiveWindowPathCommand passes to Execute.
 */
using Cyotek.ApplicationServices.PropertySystem;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public abstract class OpenActiveDocumentContainingFolderCommand : ActiveWindowPathCommand
  {
    #region  Protected Constructors 

    protected OpenActiveDocumentContainingFolderCommand(IApplication application, string name)
      : base(application, name)
    {
    }

    #endregion Protected Constructors

    #region  Protected Properties 

    protected override bool ShouldEnable
    {
      get
      {
        IPathEntity window;

        window = base.Application.ActiveWindow as  IPathEntity;

        // Both a null path and an empty path from GetFullPath disable the command, as does an
        // active window that is not an IPathEntity.
        return (window != null) && !string.IsNullOrEmpty(window.GetFullPath());
      }
    }

    #endregion  Protected Properties 

    #region  Protected Methods 

    /// <summary>
    /// Sealed so that subclasses customise only Shell.
    /// </summary>
    protected sealed override void Execute(string path)
    {
      this.Shell(path);
    }

    protected abstract void Shell(string path);

    #endregion Protected Methods
  }
}
