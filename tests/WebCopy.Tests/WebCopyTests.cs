/*
 * Serves a five-entry site from memory with an HttpListener on a free loopback port and copies it
 * into a per-test temp folder. The tests check saved files, remapped links, rule filtering,
 * project save and load, address processing and the command-line program. The constructor reserves
 * a port with a TcpListener, creates the folder and starts the HttpListener with Serve queued.
 * Serve re-queues itself on each request, so one listener answers the whole crawl. RunProgram
 * finds the built executable by walking up from the test's base directory and runs it under mono.
 * Dispose closes the listener and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Cyotek.Web.Crawler;
using Cyotek.WebCopy;
using Xunit;

namespace WebCopy.Tests
{
  /// <summary>
  /// Copies a small site served by an HttpListener on 127.0.0.1 (pages, a style sheet and an image).
  /// </summary>
  public class WebCopyTests : IDisposable
  {
    #region Fields

    /// <summary>
    /// Keyed by absolute request path. The pages link with page-relative, root-relative and
    /// parent-relative forms, so the copy has to remap each kind; the home page also pulls in the
    /// stylesheet and image.
    /// </summary>
    private static readonly Dictionary<string, string> _site = new Dictionary<string, string>
    {
      ["/"] = "<html><head><title>Home</title><link rel=\"stylesheet\" href=\"style.css\"></head><body><a href=\"about.html\">About</a> <a href=\"sub/page.html\">Sub</a> <img src=\"logo.png\"></body></html>",
      ["/about.html"] = "<html><body><a href=\"/sub/page.html\">Sub</a></body></html>",
      ["/sub/page.html"] = "<html><body><a href=\"../about.html\">About</a> <img src=\"../logo.png\"></body></html>",
      ["/style.css"] = "body { color: red; }",
      ["/logo.png"] = "PNG"
    };

    private readonly HttpListener _listener;

    /// <summary>
    /// Created in the constructor; copies, the project file and command-line output all go here,
    /// and Dispose deletes it recursively.
    /// </summary>
    private readonly string _folder;

    private readonly string _root;

    #endregion

    #region Constructors

    public WebCopyTests()
    {
      TcpListener probe;
      int port;

      // Port 0 lets the OS pick a free port; the probe is stopped at once so HttpListener can bind
      // the same port.
      probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();

      _root = "http://127.0.0.1:" + port + "/";
      _folder = Path.Combine(Path.GetTempPath(), "webcopy-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(_folder);

      _listener = new HttpListener();
      _listener.Prefixes.Add(_root);
      _listener.Start();
      // State is null because Serve reads the listener from the field.
      _listener.BeginGetContext(this.Serve, null);
    }

    #endregion

    #region Methods

    /// <summary>
    /// CreateForFolderForDomain is false, so files land directly in _folder. The root-relative
    /// /sub/page.html in about.html is rewritten relative to the saved file as sub/page.html, and
    /// ../logo.png in sub/page.html stays as it is.
    /// </summary>
    [Fact]
    public void CopyWebsite_SavesPagesAndRemapsLinks()
    {
      WebCopyProject project;

      project = new WebCopyProject { Uri = _root, SaveFolder = _folder, CreateFolderForDomain = false };

      using (WebsiteCopier copier = new WebsiteCopier(project))
      {
        copier.CopyWebsite(project, false);
      }

      Assert.True(File.Exists(Path.Combine(_folder, "logo.png")));
      Assert.True(File.Exists(Path.Combine(_folder, "style.css")));
      Assert.Contains("href=\"sub/page.html\"", File.ReadAllText(Path.Combine(_folder, "about.html")));
      Assert.Contains("src=\"../logo.png\"", File.ReadAllText(Path.Combine(_folder, "sub", "page.html")));
      // the crawler's file list goes into the save folder, not a folder named "<save folder>\" beside it
      Assert.True(File.Exists(Path.Combine(_folder, "files.txt")));
    }

    /// <summary>
    /// The first rule covers every extension and the second includes only .png. Pages are still
    /// saved, while the stylesheet, a type not in the list, is left out.
    /// </summary>
    [Fact]
    public void CopyWebsite_CustomFileTypesSaveThePagesAndTheChosenTypes()
    {
      WebCopyProject project;

      project = new WebCopyProject { Uri = _root, SaveFolder = _folder, CreateFolderForDomain = false };

      // the rules the New Project Wizard writes for a custom file type list with only .png ticked
      project.Rules.Add(new Rule { Pattern = @"\.*", Options = RuleOption.Apply | RuleOption.Implied, Component = RuleComponent.Extension });
      project.Rules.Add(new Rule { Pattern = ".png", Options = RuleOption.Include, Component = RuleComponent.Extension });

      using (WebsiteCopier copier = new WebsiteCopier(project))
      {
        copier.CopyWebsite(project, false);
      }

      Assert.True(File.Exists(Path.Combine(_folder, "sub", "page.html")));
      Assert.True(File.Exists(Path.Combine(_folder, "logo.png")));
      Assert.False(File.Exists(Path.Combine(_folder, "style.css")));
    }

    /// <summary>
    /// Writes a project with a rule, an extra root address, add-in settings and a link map entry,
    /// reads the file back and checks each part survives.
    /// </summary>
    [Fact]
    public void Project_SavesAndLoadsBack()
    {
      WebCopyProject project;
      WebCopyProject loaded;
      string fileName;

      project = new WebCopyProject { Uri = _root, SaveFolder = _folder };
      project.Rules.Add(new Rule("about", RuleOption.Exclude));
      project.AdditionalRootUris.Add(_root + "sub/page.html");
      // Stored through the factory overload under "Addin"; the read side fetches it with the
      // generic overload and the same key.
      project.GetCustomSetting("Addin", () => new AddinSettings()).FileName = "sitemap.xml";
      project.LinkMap.Add(new LinkInfo(new Uri(_root + "about.html")) { ContentType = "text/html" });
      fileName = Path.Combine(_folder, "site.cwp");

      project.Write(fileName);
      loaded = WebCopyProject.Read(fileName);

      Assert.True(WebCopyProject.IsProject(fileName));
      Assert.Equal(_root, loaded.Uri);
      Assert.Equal(_folder, loaded.SaveFolder);
      Assert.Equal("about", loaded.Rules[0].Pattern);
      Assert.Equal("text/html", loaded.LinkMap[new Uri(_root + "about.html")].ContentType);
      // the default address source (not written) and an add-in's settings come back too
      Assert.Equal(UriListSource.Collection, loaded.AdditionalUriSource);
      // Last(): the extra root is expected after the project's own address in the initial address
      // list.
      Assert.Equal(_root + "sub/page.html", loaded.GetInitialUriList().Last().OriginalString);
      Assert.Equal("sitemap.xml", loaded.GetCustomSetting<AddinSettings>("Addin").FileName);
    }

    /// <summary>
    /// Exit code 0 and a remapped link in about.html show the program crawled recursively into
    /// _folder.
    /// </summary>
    [Fact]
    public void CommandLine_CopiesWebsite()
    {
      Assert.Equal(0, RunCli($"{_root} /recursive /output:{_folder}", out _));
      Assert.Contains("href=\"sub/page.html\"", File.ReadAllText(Path.Combine(_folder, "about.html")));
    }

    /// <summary>
    /// Given a single file address and an output file name, the program saves that one response,
    /// whose text must match the served stylesheet.
    /// </summary>
    [Fact]
    public void CommandLine_DownloadsOneFile()
    {
      string fileName;

      fileName = Path.Combine(_folder, "one.css");

      Assert.Equal(0, RunCli($"{_root}style.css /output:{fileName}", out _));
      Assert.Equal(_site["/style.css"], File.ReadAllText(fileName));
    }

    [Fact]
    public void CommandLine_PrintsHelp()
    {
      // The exit code is ignored; only the help text is checked for the /recursive switch.
      RunCli("/?", out string output);

      Assert.Contains("/recursive", output);
    }

    /// <summary>
    /// Matching is against the address: "about" matches about.html but not sub/page.html.
    /// </summary>
    [Fact]
    public void Rules_ExcludeMatchingAddresses()
    {
      WebCrawlerProject project;

      project = new WebCrawlerProject();
      project.Rules.Add(new Rule("about", RuleOption.Exclude));

      Assert.True(project.Rules.IsMatchFor(new Uri(_root + "about.html"), RuleOption.Exclude));
      Assert.False(project.Rules.IsMatchFor(new Uri(_root + "sub/page.html"), RuleOption.Exclude));
    }

    /// <summary>
    /// From sub/page.html, ../about.html#top resolves to /about.html with the fragment dropped
    /// because RemoveFragments is set; a javascript: address gives null.
    /// </summary>
    [Fact]
    public void GetProcessedUri_ResolvesRelativeLinksAndDropsFragments()
    {
      WebCopyProject project;

      project = new WebCopyProject { Uri = _root, RemoveFragments = true };

      using (WebsiteCopier copier = new WebsiteCopier(project))
      {
        Assert.Equal(new Uri(_root + "about.html"), copier.GetProcessedUri(new Uri(_root + "sub/page.html"), "../about.html#top"));
        Assert.Null(copier.GetProcessedUri(new Uri(_root), "javascript:void(0)"));
      }
    }

    public void Dispose()
    {
      _listener.Close();
      Directory.Delete(_folder, true);
    }

    private static int RunCli(string arguments, out string output)
    {
      return RunProgram("Cyotek.WebCopy.CommandLineInterface.exe", arguments, out output);
    }

    /// <summary>
    /// Walks up one folder at a time until out/WebCopy/&lt;exeName&gt; exists below it, then runs
    /// that file under mono with standard output redirected. Reading all output before WaitForExit
    /// keeps a full pipe from stalling the child.
    /// </summary>
    internal static int RunProgram(string exeName, string arguments, out string output)
    {
      string dir;
      Process process;

      dir = AppDomain.CurrentDomain.BaseDirectory;

      while (!File.Exists(Path.Combine(dir, "out", "WebCopy", exeName)))
      {
        // TrimEnd drops the trailing separator BaseDirectory carries, so GetDirectoryName returns
        // the parent: /a/b/ gives /a rather than /a/b.
        dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
      }

      // The executable path is quoted so spaces in it stay one argument; the test's arguments
      // follow as given.
      process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "out", "WebCopy", exeName) + "\" " + arguments)
      {
        UseShellExecute = false,
        RedirectStandardOutput = true
      });
      output = process.StandardOutput.ReadToEnd();
      process.WaitForExit();

      return process.ExitCode;
    }

    /// <summary>
    /// Known paths get their text as UTF-8 with a content type chosen by extension; any other path
    /// gets a 404 with an empty body.
    /// </summary>
    private void Serve(IAsyncResult result)
    {
      try
      {
        HttpListenerContext context;
        byte[] body;

        context = _listener.EndGetContext(result);
        // Queued before this response is written, so the next request is accepted while this one
        // is answered.
        _listener.BeginGetContext(this.Serve, null);

        if (_site.TryGetValue(context.Request.Url.AbsolutePath, out string text))
        {
          string path = context.Request.Url.AbsolutePath;

          context.Response.ContentType = path.EndsWith(".css") ? "text/css" : path.EndsWith(".png") ? "image/png" : "text/html";
          body = Encoding.UTF8.GetBytes(text);
        }
        else
        {
          context.Response.StatusCode = 404;
          body = new byte[0];
        }

        // chunked: the crawler's free-disk-space check only runs for a known length
        context.Response.SendChunked = true;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
      }
      catch (Exception)
      {
        // listener closed
      }
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// An add-in's per-project settings, kept by the project as custom settings.
    /// </summary>
    public class AddinSettings : Cyotek.PropertyNotificationObject
    {
      public string FileName { get; set; }
    }

    #endregion
  }
}
