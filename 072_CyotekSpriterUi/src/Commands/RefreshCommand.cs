/*
 * Refreshes the project by rescanning its watch folders, reapplying effects through the project
 * builder, then asking each active view to redraw, in that order.
 */
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.Spriter.ApplicationServices;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class RefreshCommand : CommandBase
  {
    #region Constructors

    public RefreshCommand()
      : base(Constants.IdCommandRefresh)
    {
      this.Text = Resources.AppCommand_Refresh_Text;
      this.ToolTipText = Resources.AppCommand_Refresh_Description;
    }

    #endregion

    #region Overrides

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      var application = (ISpriterApplication)this.Application;
      SpriterProject project;
      SpriterProjectBuilder builder;

      project = application.Project;
      builder = application.ProjectBuilder;

      project.ScanWatchFolders();
      builder.ApplyEffects();

      // Cast<IViewer> needs every view to implement IViewer, and each active view's Interface must
      // be an IViewerInterface for the cast to succeed; inactive views get no refresh request.
      foreach (IViewer viewer in this.Application.Views.Cast<IViewer>().Where(e => this.Application.IsViewActive(e)))
      {
        ((IViewerInterface)viewer.Interface).RequestRefresh();
      }
    }

    #endregion
  }
}
