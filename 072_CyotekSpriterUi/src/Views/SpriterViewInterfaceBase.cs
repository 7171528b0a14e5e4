/*
 * Base class for the application's views. It exposes the application and the current project, with
 * the project null when there is no application. It calls OnProjectChanged whenever a file is
 * created or opened, and runs a pending refresh when the view is activated.
 */
using System;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Spriter.ApplicationServices;

namespace Cyotek.Spriter.Ui.Views
{
  public class SpriterViewInterfaceBase : ViewerInterfaceBase
  {
    #region Properties

    protected ISpriterApplication Application
    {
      get { return (ISpriterApplication)base.Application; }
    }

    protected SpriterProject Project
    {
      get
      {
        ISpriterApplication application = this.Application;
        // This returns null when there is no application.
        return application == null ? null : application.Project;
      }
    }

    #endregion Properties

    #region Methods

    protected override void OnActivated()
    {
      base.OnActivated();
      // A refresh requested while the view was inactive is applied when the view is activated.
      if (this.IsUpdatePending)
        this.OnRefreshRequest();
    }

    protected override void OnInitialize(IViewer view)
    {
      base.OnInitialize(view);
      if (this.Application != null)
      {
        this.Application.FileCreated += new EventHandler(this.Application_FileCreated);
        // Opening and creating a file both go to the same handler.
        this.Application.FileOpened += new EventHandler(this.Application_FileCreated);
      }
    }

    protected virtual void OnProjectChanged()
    {
    }

    private void Application_FileCreated(object sender, EventArgs e)
    {
      this.OnProjectChanged();
    }

    #endregion Methods
  }
}
