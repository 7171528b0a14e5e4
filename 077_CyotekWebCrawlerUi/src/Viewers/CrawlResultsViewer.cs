/*
 * Defines a tool viewer titled "Crawl results" that shows the crawler's results in a
 * ResultsListView with the application's shared images. When initialised with application
 * settings, it listens for files being created or opened. On each of those events it rebinds the
 * list to the WebCrawler service.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Viewers
{
  public class CrawlResultsViewer : ViewerBase
  {
    public CrawlResultsViewer()
      : base("CrawlResultsViewer")
    {
      this.Text = "Crawl results";
      this.Type = ViewerType.Tool;
      this.OrderIndex = 10;
    }

    protected override Control CreateControl()
    {
      return new ResultsListView
      {
        SmallImageList = ServiceManager.Current.Application.ApplicationImages
      };
    }

    protected override void OnInitialize(StartupMode initializationMode)
    {
      if ((initializationMode & StartupMode.ApplicationSettings) != 0)
      {
        ServiceManager.Current.Application.FileCreated += this.ApplicationFileChangedHandler;
        ServiceManager.Current.Application.FileOpened += this.ApplicationFileChangedHandler;
      }

      base.OnInitialize(initializationMode);
    }

    private void ApplicationFileChangedHandler(object sender, EventArgs e)
    {
      WebCrawler crawler;

      // Looked up from the service container on every file event rather than kept in a field.
      crawler = (WebCrawler)this.ServiceContainer.GetService(typeof(WebCrawler));

      ((ResultsListView)this.Interface).Bind(crawler);
    }
  }
}
