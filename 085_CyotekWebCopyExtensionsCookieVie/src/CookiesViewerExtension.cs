/*
 * Gives the host the add-in's author, description and title, and registers this assembly's views
 * with the application when the add-in starts in extension mode.
 */
using System.ComponentModel.Design;
using Cyotek.ApplicationServices;
using Cyotek.WebCopy.ApplicationServices;

namespace Cyotek.WebCopy.Extensions.CookieViewer
{
  public class CookiesViewerExtension : AddinBase
  {
    #region Properties

    public override string Author
    {
      get { return "Example Software"; }
    }

    public override string AuthorUri
    {
      get { return "http://www.examplesoftware.example"; }
    }

    public override string Description
    {
      get { return "Adds a viewer for displaying cookies found in a crawled website"; }
    }

    public override string Title
    {
      get { return "Cookie Viewer Extension"; }
    }

    #endregion

    #region Methods

    public override void Initialize(ServiceContainer serviceContainer, StartupMode startupMode)
    {
      base.Initialize(serviceContainer, startupMode);

      // StartupMode is tested as bit flags, so the views are registered whenever the Extension bit
      // is set, even if other bits are set too.
      if ((startupMode & StartupMode.Extension) == StartupMode.Extension)
      {
        IWebCopyApplication application;

        application = (IWebCopyApplication)base.Application;
        application.Views.RegisterAssembly(this.GetType().Assembly);
      }
    }

    #endregion
  }
}
