/*
 * Builds a text sitemap for the current project on demand and shows it in a dialog. The extension
 * registers this command and adds it, looked up by type, to the Plugins menu.
 */
using System.IO;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Web.Crawler;
using Cyotek.Windows.Forms;

namespace Cyotek.WebCopy.Extensions.Sitemap
{
  [AutoLoad]
  public class CreateSitemapCommand : CommandBase
  {
    #region Constructors

    public CreateSitemapCommand()
      : base("CreateSitemap")
    {
      this.Text = Strings.CreateSitemapCommandTitle;
    }

    #endregion
    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      WebCrawlerProject project;
      string output;

      project = (WebCrawlerProject)this.ServiceContainer.GetService(typeof(WebCrawlerProject));

      // The null-conditional covers both a missing project and one without a URI, and an empty
      // link map leaves no entries to write, so all three cases get the message instead of a
      // dialog.
      if (project?.GetUri() == null || project.LinkMap.Count == 0)
      {
        MessageWindow.Show(Strings.CreateSitemapCommandNoDataError, MessageBoxIcon.Asterisk);
      }
      else
      {
        using (StringWriter sw = new StringWriter())
        {
          new SitemapWriter().WriteSitemap(project, sw);

          output = sw.ToString();

          InformationDialog.ShowDialog(output);
        }
      }
    }

    #endregion
  }
}
