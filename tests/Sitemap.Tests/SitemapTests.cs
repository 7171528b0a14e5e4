/*
 * Serves a three-page site from an HttpListener on a free loopback port and runs the sitemap
 * providers over it. The tests check the written files, which providers run, URI replacement, FTP
 * upload, a second crawl in one form and the project file round trip. xUnit creates a new instance
 * for each test, so every test gets its own port, listener and temporary folder, and Dispose
 * closes the listener and deletes the folder. Serve answers each request from the _site table and
 * re-arms itself, and CreateProject points a project at the listener's root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.SitemapCreator;
using Cyotek.SitemapCreator.Addins.Ftp;
using Cyotek.SitemapCreator.Client;
using Cyotek.SitemapCreator.Providers.AspNet;
using Cyotek.SitemapCreator.Providers.Html;
using Cyotek.SitemapCreator.Providers.Xml;
using Cyotek.Web.Crawler;
using CopyTools.Tests;
using Xunit;

namespace Sitemap.Tests
{
  /// <summary>
  /// Crawls a small site served by an HttpListener on 127.0.0.1 and writes sitemaps through the providers.
  /// </summary>
  [Collection("ServiceManager")]
  public class SitemapTests : IDisposable
  {
    #region Fields

    /// <summary>
    /// Page bodies are keyed by absolute path. The home page links to the other two, and the titles
    /// are what the HTML and ASP.NET sitemaps show.
    /// </summary>
    private static readonly Dictionary<string, string> _site = new Dictionary<string, string>
    {
      ["/"] = "<html><head><title>Home</title></head><body><nav><a href=\"about.html\">About</a> <a href=\"docs/guide.html\">Guide</a></nav></body></html>",
      ["/about.html"] = "<html><head><title>About</title></head><body></body></html>",
      ["/docs/guide.html"] = "<html><head><title>Guide</title></head><body></body></html>"
    };

    private readonly string _folder;

    private readonly HttpListener _listener;

    private readonly string _root;

    #endregion

    #region Constructors

    static SitemapTests()
    {
      // the test host runs from the SDK folder, so the crawler's page title reader is loaded as from the exe folder
      MetaProviderCollection.All.LoadAssembly(typeof(MetaProviderCollection).Assembly);
    }

    public SitemapTests()
    {
      TcpListener probe;
      int port;

      // Port 0 lets the operating system choose a free port. The probe is stopped at once so the
      // HttpListener can bind that same port.
      probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();

      // The root ends with a slash, as HttpListener prefixes require, and the expected strings
      // below append paths directly after it.
      _root = "http://127.0.0.1:" + port + "/";
      _folder = Path.Combine(Path.GetTempPath(), "sitemap-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(_folder);

      _listener = new HttpListener();
      _listener.Prefixes.Add(_root);
      _listener.Start();
      // Starts the accept loop, and Serve queues each following BeginGetContext itself.
      _listener.BeginGetContext(this.Serve, null);
    }

    #endregion

    #region Methods

    [Theory]
    [InlineData(typeof(XmlSitemap), "BuildFile", "sitemap.xml", "<loc>{0}docs/guide.html</loc>")]
    [InlineData(typeof(HtmlSitemap), "Output", "sitemap.html", "href=\"{0}docs/guide.html\">Guide</a>")]
    [InlineData(typeof(AspNetSitemap), "FilePath", "Web.sitemap", "url=\"~/docs/guide.html\" title=\"Guide\"")]
    public void CreateSitemap_CrawlsSiteAndWritesFile(Type providerType, string setting, string file, string expected)
    {
      SitemapCreatorProject project;
      ISitemapProvider provider;
      BuildResult result;

      project = this.CreateProject();
      provider = (ISitemapProvider)Activator.CreateInstance(providerType);
      // Each provider keeps its output file under its own setting name, taken from the test data,
      // and the provider's Name keys its settings in the project.
      project.Providers[provider.Name].Values[setting] = file;

      using (SitemapCreator creator = new SitemapCreator(project))
      {
        result = creator.CreateSitemap(provider);
      }

      Assert.True(result.Success);
      // The relative name resolves into the test folder, the same folder that holds the project
      // file.
      Assert.Equal(Path.Combine(_folder, file), result.Files[0]);
      Assert.Contains(string.Format(expected, _root), File.ReadAllText(result.Files[0]));
    }

    [Fact]
    public void CreateSitemaps_RunsEnabledProvidersFoundNextToExe()
    {
      SitemapCreatorProject project;
      BuildResult[] results;

      if (ServiceManager.Current == null)
      {
        new ServiceManager(StartupMode.NoGui);
      }

      // the test host runs from the SDK folder, so the providers' folder is probed as the exe folder would be
      SitemapProviderCollection.All.Load(AppDomain.CurrentDomain.BaseDirectory);

      project = this.CreateProject();
      project.Providers[typeof(XmlSitemap).FullName].Values["BuildFile"] = "sitemap.xml";
      project.Providers[typeof(HtmlSitemap).FullName].Values["Output"] = "sitemap.html";
      project.Providers[typeof(AspNetSitemap).FullName].Enabled = false;
      // An unknown name still returns a settings entry that can be enabled, and here it names a
      // provider that does not exist.
      project.Providers["Missing.Provider"].Enabled = true;

      using (SitemapCreator creator = new SitemapCreator(project))
      {
        // DisableMissingProviders switches off the unknown entry. CreateSitemaps then runs only
        // the enabled providers, XML and then HTML, and gives one result for each.
        creator.DisableMissingProviders();
        results = creator.CreateSitemaps().ToArray();
      }

      Assert.False(project.Providers["Missing.Provider"].Enabled);
      Assert.Equal(new[] { typeof(XmlSitemap).FullName, typeof(HtmlSitemap).FullName }, results.Select(r => r.ProviderName));
      Assert.True(File.Exists(Path.Combine(_folder, "sitemap.html")));
    }

    [Fact]
    public void CreateSitemap_UriReplacementPublishesUnderOtherAddress()
    {
      SitemapCreatorProject project;
      XmlSitemap provider;

      project = this.CreateProject();
      project.UriReplacement = "www.site.example";
      provider = new XmlSitemap();
      project.Providers[provider.Name].Values["BuildFile"] = "sitemap.xml";

      using (SitemapCreator creator = new SitemapCreator(project))
      {
        creator.CreateSitemap(provider);
      }

      Assert.Contains("<loc>http://www.site.example/docs/guide.html</loc>", File.ReadAllText(Path.Combine(_folder, "sitemap.xml")));
    }

    [Fact]
    public void FtpAddin_UploadsTheCreatedSitemaps()
    {
      SitemapCreatorProject project;
      OptionDialogInitializationEventArgs args;

      using (FtpServer server = new FtpServer())
      using (MainForm form = MainFormTests.CreateMainForm())
      {
        IApplication application;

        application = form;
        // silent: a failed upload is thrown rather than shown
        form.Silent = true;
        application.MainMenu.AddMenu("Tools", "&Tools");
        // The add-in is initialised after the Tools menu exists and takes its services from the
        // current container.
        new FtpAddin().Initialize(ServiceManager.Current.Container, StartupMode.Standard);
        application.Settings.SaveSetting("FtpHost", "127.0.0.1");
        // Host and port point the add-in at the local FtpServer started for this test.
        application.Settings.SaveSetting("FtpPort", server.Port);

        project = this.CreateProject();
        project.Providers[typeof(XmlSitemap)].Values["BuildFile"] = "sitemap.xml";
        form.Project = project;
        // Creating the sitemaps also uploads them, so the server's copy must match the local
        // sitemap.xml.
        form.SitemapCreator.CreateSitemaps();

        // Tools > Options (the "Settings" group) shows the general page and the add-in's page
        args = new OptionDialogInitializationEventArgs("Settings");
        application.NotifyOptionDialogInitializing(args);

        Assert.Equal(File.ReadAllText(Path.Combine(_folder, "sitemap.xml")), File.ReadAllText(Path.Combine(server.Root, "sitemap.xml")));
        Assert.Equal(2, args.Categories.Count);
        Assert.Equal(typeof(FtpSettingsEditor), args.Categories[1].EditorType);
      }
    }

    [Fact]
    public void MainForm_CrawlsASecondProjectOpenedInTheSameRun()
    {
      using (MainForm form = MainFormTests.CreateMainForm())
      {
        // The same form takes two projects in turn. Only the second file is checked, which shows
        // that the crawl ran again after the project was replaced.
        foreach (string fileName in new[] { "first.xml", "second.xml" })
        {
          SitemapCreatorProject project;

          project = this.CreateProject();
          project.Providers[typeof(XmlSitemap)].Values["BuildFile"] = fileName;
          form.Project = project;
          form.SitemapCreator.CreateSitemaps();
        }
      }

      Assert.Contains(string.Format("<loc>{0}docs/guide.html</loc>", _root), File.ReadAllText(Path.Combine(_folder, "second.xml")));
    }

    [Fact]
    public void Project_SavesAndLoadsBack()
    {
      SitemapCreatorProject project;
      SitemapCreatorProject loaded;
      string fileName;

      project = this.CreateProject();
      project.UriReplacement = "www.site.example";
      project.ForceReadOnlyOverwrite = true;
      project.Providers["Cyotek.SitemapCreator.Providers.Xml.XmlSitemap"].Values["BuildFile"] = "sitemap.xml";
      // A stored build result checks that its file list and timestamp survive the write and the
      // read.
      project.Results.Add(new BuildResult { ProviderName = "Xml", Success = true, Files = new[] { "sitemap.xml" }, Timestamp = new DateTime(2020, 1, 2) });
      fileName = project.FileName;

      project.Write(fileName);
      loaded = SitemapCreatorProject.Read(fileName);

      Assert.True(SitemapCreatorProject.IsProject(fileName));
      Assert.Equal(_root, loaded.Uri);
      Assert.Equal("www.site.example", loaded.UriReplacement);
      Assert.True(loaded.ForceReadOnlyOverwrite);
      Assert.Equal("sitemap.xml", loaded.Providers["Cyotek.SitemapCreator.Providers.Xml.XmlSitemap"].Values["BuildFile"]);
      Assert.Equal(new[] { "sitemap.xml" }, loaded.Results[0].Files);
      Assert.Equal(new DateTime(2020, 1, 2), loaded.Results[0].Timestamp);
    }

    public void Dispose()
    {
      // Closing the listener ends the accept loop: the pending callback's EndGetContext fails and
      // Serve returns.
      _listener.Close();
      Directory.Delete(_folder, true);
    }

    private SitemapCreatorProject CreateProject()
    {
      SitemapCreatorProject project;

      // the navigation link rules of the sitemap crawler are hidden strings, so the pages are start addresses
      // too, listed as the project properties page writes them
      project = new SitemapCreatorProject { Uri = _root, FileName = Path.Combine(_folder, "site.xml"), AdditionalUriSource = UriListSource.Text };
      project.AdditionalRootUris.Add(new Uri(_root + "about.html"));
      project.AdditionalRootUris.Add(new Uri(_root + "docs/guide.html"));

      return project;
    }

    private void Serve(IAsyncResult ar)
    {
      HttpListenerContext context;
      string body;
      byte[] buffer;

      try
      {
        // The next BeginGetContext is issued before this request is answered, so another request
        // can be accepted meanwhile. Any failure here, as after Close, ends the loop without
        // answering.
        context = _listener.EndGetContext(ar);
        _listener.BeginGetContext(this.Serve, null);
      }
      catch (Exception)
      {
        return;
      }

      // Only the absolute path is matched, so a query string is ignored. Unknown paths get a 404
      // with no body.
      if (_site.TryGetValue(context.Request.Url.AbsolutePath, out body))
      {
        buffer = Encoding.UTF8.GetBytes(body);
        context.Response.ContentType = "text/html";
        context.Response.ContentLength64 = buffer.Length;
        context.Response.OutputStream.Write(buffer, 0, buffer.Length);
      }
      else
      {
        context.Response.StatusCode = 404;
      }

      // Close sends the response and ends the request, for found and missing pages alike.
      context.Response.Close();
    }

    #endregion
  }
}
