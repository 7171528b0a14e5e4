using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.WebCopy.ApplicationServices;
using Cyotek.Windows.Forms;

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

      try
      {
        application.WebsiteCopier.CopyWebsite(application.Project, application.Project.AlwaysRequestLatestVersion);
      }
      catch (InvalidOperationException ex)
      {
        // the copier refuses a project without an address or save folder; the user is told why
        MessageWindow.Show(application.MainForm, ex.Message, application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    #endregion
  }
}
