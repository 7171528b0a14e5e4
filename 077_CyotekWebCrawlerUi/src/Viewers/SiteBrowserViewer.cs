using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Viewers
{
  /// <summary>
  /// Tool window showing the crawled site as a tree of its folders and pages; the host gives the tree its project and
  /// fills it again after each crawl.
  /// </summary>
  public class SiteBrowserViewer : ViewerBase
  {
    public SiteBrowserViewer()
      : base("SiteBrowserViewer")
    {
      this.Text = "Sitemap";
      this.Type = ViewerType.Tool;
      this.OrderIndex = 20;
    }

    protected override Control CreateControl()
    {
      // no image list: the tree's content type icons ask the Windows registry, which Mono does not hold
      return new SiteBrowserTreeView();
    }
  }
}
