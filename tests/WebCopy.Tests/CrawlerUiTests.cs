/*
 * Tests parts of the crawler UI library in-process: the additional-URL options page, the crawl
 * mode editor, the link map CSV exporter and the JavaScript application validator. The two network
 * tests start an HttpListener on a loopback port chosen by GetFreePort and answer requests with
 * Serve. Serve provides a two-page site whose home page links to "a,b.html", a name containing a
 * comma. Each Serve call re-arms BeginGetContext before answering, so the listener keeps serving
 * until Close makes EndGetContext throw.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Cyotek;
using Cyotek.Web.Crawler;
using Cyotek.Web.Crawler.Ui;
using Cyotek.Web.Crawler.Ui.Design;
using Cyotek.Web.Crawler.Validators;
using Cyotek.WebCopy;
using Xunit;

// the crawls of these tests and of WebCopyTests share the crawler's process-wide state: run the classes one after another
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebCopy.Tests
{
  /// <summary>
  /// The crawler UI library (077): link map export, a project properties page and the crawl mode editor of the new
  /// project wizard (080).
  /// </summary>
  public class CrawlerUiTests
  {
    #region Tests

    [Fact]
    public void AdditionalUrlsEditor_SwitchesTheProjectBackToTheTypedAddresses()
    {
      WebCopyProject project;
      IOptionPage page;

      // saved with a file as the address source and no file name, which "View all downloaded links" refuses
      project = new WebCopyProject { AdditionalUriSource = UriListSource.File };

      using (AdditionalUrlsEditor editor = new AdditionalUrlsEditor())
      {
        page = editor;
        // The page is initialised with no container or name. ReadSettings then loads the project's
        // values into its controls, which is what leaves the File choice checked.
        page.Initialize(null, null);
        page.SettingsObject = project;
        page.ReadSettings();

        // Checking the first unchecked radio button moves the choice away from File. The assert
        // below expects that to be Collection.
        editor.Controls.OfType<System.Windows.Forms.RadioButton>().First(button => !button.Checked).Checked = true;

        // the options dialog writes only the pages marked changed
        Assert.True(page.IsDirty);
        // WriteSettings copies the controls back into the project.
        page.WriteSettings();
      }

      Assert.Equal(UriListSource.Collection, project.AdditionalUriSource);
    }

    [Fact]
    public void CrawlModeEditor_KeepsModeAndSameHostFlag()
    {
      using (CrawlModeEditor editor = new CrawlModeEditor())
      {
        // Both flags are set together, and the editor must return both.
        editor.CrawlMode = CrawlMode.MediaOnly | CrawlMode.SameHostOnly;

        Assert.Equal(CrawlMode.MediaOnly | CrawlMode.SameHostOnly, editor.CrawlMode);
      }
    }

    [Fact]
    public void LinkMapExporter_WritesCrawledLinksToCsv()
    {
      HttpListener listener;
      WebCopyProject project;
      string root;
      string fileName;
      string[] lines;

      // HttpListener prefixes must end with "/", hence the trailing slash.
      root = "http://127.0.0.1:" + CrawlerUiTests.GetFreePort() + "/";
      // GetTempFileName creates an empty file. Its path is the CSV target and also the stem of the
      // save folder.
      fileName = Path.GetTempFileName();
      listener = new HttpListener();
      listener.Prefixes.Add(root);
      listener.Start();
      listener.BeginGetContext(CrawlerUiTests.Serve, listener);

      try
      {
        // With CreateFolderForDomain false, downloads go straight into SaveFolder.
        project = new WebCopyProject { Uri = root, SaveFolder = fileName + ".site", CreateFolderForDomain = false };
        Directory.CreateDirectory(project.SaveFolder);

        using (WebsiteCopier copier = new WebsiteCopier(project))
        {
          // The crawl fills project.LinkMap, which the exporter writes out.
          copier.CopyWebsite(project, false);
        }

        new LinkMapExporter(project.LinkMap).ExportToCsv(fileName);
        lines = File.ReadAllLines(fileName);
      }
      finally
      {
        listener.Close();
        File.Delete(fileName);
        // The finally block removes the CSV and the site folder even when the crawl throws. The
        // lines have already been read by then.
        Directory.Delete(fileName + ".site", true);
      }

      // One header line plus one line per link.
      Assert.Equal(project.LinkMap.Count + 1, lines.Length);
      // The URL contains a comma, so it must be written quoted. The check matches the line from
      // its opening quote through the closing quote and the following comma.
      Assert.True(Array.Exists(lines, line => line.StartsWith("\"" + root + "a,b.html\",", StringComparison.Ordinal)), string.Join("\n", lines));
    }

    [Fact]
    public void JavaScriptApplicationValidator_PassesAPageWithLinks()
    {
      HttpListener listener;
      string root;

      root = "http://127.0.0.1:" + CrawlerUiTests.GetFreePort() + "/";
      listener = new HttpListener();
      listener.Prefixes.Add(root);
      listener.Start();
      listener.BeginGetContext(CrawlerUiTests.Serve, listener);

      try
      {
        // copying and viewing the links of an ordinary site go through this check
        Assert.True(new JavaScriptApplicationValidator().Validate(new WebCopyProject { Uri = root }).Success);
      }
      finally
      {
        listener.Close();
      }
    }

    #endregion

    #region Static Methods

    internal static int GetFreePort()
    {
      TcpListener probe;

      // Binding to port 0 lets the OS pick a free loopback port. It is read and then released for
      // the HttpListener to take.
      probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();

      try
      {
        return ((IPEndPoint)probe.LocalEndpoint).Port;
      }
      finally
      {
        probe.Stop();
      }
    }

    internal static void Serve(IAsyncResult result)
    {
      HttpListener listener;
      HttpListenerContext context;
      byte[] body;

      // The listener comes in through AsyncState, which keeps this method static and shareable by
      // both tests.
      listener = (HttpListener)result.AsyncState;

      try
      {
        context = listener.EndGetContext(result);
        // The next wait is re-armed before this request is answered, so a following request can
        // arrive meanwhile.
        listener.BeginGetContext(CrawlerUiTests.Serve, listener);
      }
      catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException)
      {
        // Closing the listener completes the pending wait with one of these exceptions, and
        // returning here ends the chain.
        return;
      }

      // Only "/" gets the link. Every other path gets a page with no links, so the crawl stops
      // after a,b.html.
      body = Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath == "/" ? "<html><head><title>Home</title></head><body><a href=\"a,b.html\">A</a></body></html>" : "<html><head><title>A</title></head><body></body></html>");
      context.Response.ContentType = "text/html";
      context.Response.OutputStream.Write(body, 0, body.Length);
      context.Response.Close();
    }

    #endregion
  }
}
