/*
 * Runs the RSS extension against a one-shot local HTTP server. The feed address is pointed at the
 * listener, the extension's refresh requests the feed for the product code, and the test checks
 * three things: the requested path, the news items added under the Help menu and the cached
 * category file. TestFormsApplication is a Windows Forms application with a fixed product code, an
 * in-memory settings store and a plain window, and other tests use it too. The listener and the
 * data folder are released in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyotek;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Extensions.Rss;
using Xunit;

namespace AppServicesV2.Tests
{
  public class TestFormsApplication : WindowsFormsApplication
  {
    public TestFormsApplication(StartupMode startupMode, TypeInjector container)
      : base(startupMode, container)
    {
    }

    protected override Form CreateApplicationWindow() => new WindowsFormsApplicationWindow();

    protected override string GetProductCode() => "newstest";

    protected override SettingsKey GetSettingsStore() => new MemorySettingsKey();
  }

  public class RssTests
  {
    /// <summary>
    /// Two items of the same category; the test expects them listed in reverse of this order and
    /// cached together as one category file.
    /// </summary>
    private const string Feed = "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>News</title><link>http://127.0.0.1/</link><description>d</description>"
      + "<item><guid>1</guid><title>First news</title><link>http://127.0.0.1/1</link><category>release</category><pubDate>Mon, 01 Jun 2020 10:00:00 GMT</pubDate></item>"
      + "<item><guid>2</guid><title>Second news</title><link>http://127.0.0.1/2</link><category>release</category><pubDate>Tue, 02 Jun 2020 10:00:00 GMT</pubDate></item>"
      + "</channel></rss>";

    [Fact]
    public void ReadsTheFeedIntoTheNewsMenu()
    {
      string folder;
      string prefix;
      HttpListener listener;
      string requested;

      folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      // Next(20000) yields 0 to 19999, so the port falls between 20000 and 39999, picked at random
      // so that a clash with another listener is less likely.
      prefix = string.Format("http://127.0.0.1:{0}/", 20000 + new Random().Next(20000));
      listener = new HttpListener();
      listener.Prefixes.Add(prefix);
      listener.Start();
      requested = null;

      try
      {
        // Answers exactly one request on a worker thread, noting its path before sending the feed
        // and closing the response.
        Task server = Task.Run(() =>
        {
          HttpListenerContext context = listener.GetContext();
          byte[] data = Encoding.UTF8.GetBytes(Feed);

          requested = context.Request.Url.AbsolutePath;
          context.Response.ContentType = "application/rss+xml";
          context.Response.OutputStream.Write(data, 0, data.Length);
          context.Response.Close();
        });

        // The product code takes the place of {0}, so newstest becomes /news/newstest.xml, as
        // asserted below.
        StringResources.Rss_LatestNews_Uri = prefix + "news/{0}.xml";

        using (TestFormsApplication application = new TestFormsApplication(StartupMode.Unattended, new TypeInjector()))
        {
          RssExtension extension;
          ICommandBarItem news;

          // Feed caches are written under this folder, which finally deletes.
          application.Configuration.CommonDataPath = folder;
          application.MenuItems.Add(KnownMenuItems.Help, 'h');
          extension = new RssExtension(application);
          extension.Initialize(StartupMode.Unattended);

          extension.RequestRefresh();
          // Waits up to ten seconds for the server task to finish answering.
          server.Wait(10000);

          news = application.MenuItems[KnownMenuItems.Help].Items[RssExtension.ExtensionId];

          Assert.Equal("/news/newstest.xml", requested);
          // The filter keeps only the feed entries, leaving out any other items in the news menu.
          Assert.Equal(new[] { "Second news", "First news" }, news.Items.Where(item => item.Tag is RssFeedData).Select(item => item.Text));
          Assert.True(File.Exists(Path.Combine(folder, "RssFeeds", "release.xml")));
        }
      }
      finally
      {
        listener.Close();

        if (Directory.Exists(folder))
        {
          Directory.Delete(folder, true);
        }
      }
    }
  }
}
