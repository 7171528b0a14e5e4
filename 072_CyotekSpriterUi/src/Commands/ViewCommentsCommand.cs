/*
 * Defines a command that brings the project comments view to the front. The base class runs its
 * own Execute step first, and then the viewer is looked up by type through the shared service
 * manager.
 */
using Cyotek.ApplicationServices;
using Cyotek.Spriter.Ui.Views;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ViewCommentsCommand : CommandBase
  {
    #region Constructors

    public ViewCommentsCommand()
      : base("Application.View.ViewComments")
    {
      this.Text = "Co&mments";
      this.SmallImageName = "comment";
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // Unlike the other view commands, this one finds its viewer by the view's type rather than
      // by a string key.
      this.Application.ActivateView(ServiceManager.Current.ViewerManager[typeof(Views.ProjectComments)]);
    }

    #endregion
  }
}
