using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Web.Crawler.Ui;
using Cyotek.WebCopy.ApplicationServices;

namespace Cyotek.WebCopy.Client
{
  /// <summary>
  /// Copies the website of the open project into its save folder, on a worker thread when started
  /// from a menu or tool bar.
  /// </summary>
  [AutoLoad]
  public class CopyWebsiteCommand : CommandBase
  {
    #region Constructors

    public CopyWebsiteCommand()
      : base("CopyWebsite")
    {
      this.Text = "&Copy Website";
      this.ShortcutKeys = Keys.F5;
      this.AsynchronousExecution = true;
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      IWebCopyApplication application;

      base.Execute(commandSource, arguments);

      application = (IWebCopyApplication)ServiceManager.Current.Application;
      application.WebsiteCopier.CopyWebsite(application.Project, application.Project.AlwaysRequestLatestVersion);
    }

    /// <summary>
    /// Checks the project on the UI thread before the copy starts, telling the user what is missing (an address, a
    /// save folder, a broken rule).
    /// </summary>
    public override bool Validate()
    {
      return WebCrawlerUiHelpers.ValidateProjectProperties(((IWebCopyApplication)ServiceManager.Current.Application).Project, ValidationLevels.Uri | ValidationLevels.Download);
    }

    #endregion
  }
}
