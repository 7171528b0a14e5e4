/*
 * Runs the WebCopy command line: it picks a mode from the parsed options and returns an exit code.
 * The static entry point sets up settings, analytics and plugin loading, then hands control to the
 * runner's Main. A target that is not a file is either streamed to one output (raw, or as
 * XPath-extracted text through an HttpClient) or crawled as a website. A file target is read as a
 * saved project. During a crawl, event handlers echo each URL and its outcome to the console.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using Cyotek.Collections;
using Cyotek.Net.Http;
using Cyotek.Web.Crawler;
using Cyotek.Web.Crawler.Dom;
using Cyotek.WebCopy.Client;
using Cyotek.WebCopy.CommandLineInterface.Properties;
using CliExitCodes = Cyotek.WebCopy.CommandLineInterface.ExitCode;

namespace Cyotek.WebCopy.CommandLineInterface
{
  internal class WebCopyConsoleRunner : CLI.ConsoleRunner<WebCopyCommandLineOptions>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WebCopyConsoleRunner"/> class.
    /// </summary>
    public WebCopyConsoleRunner(IEnumerable<string> args)
      : base(args)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// True when recursion was requested or an input file of URLs was given; Main uses it to decide
    /// between a single-resource download and a full crawl for web URLs.
    /// </summary>
    private bool IsCrawling
    {
      get { return this.Options.Recursive || !string.IsNullOrEmpty(this.Options.InputFile); }
    }

    #endregion

    #region Methods

    protected override string GetHelpResourceName()
    {
      return "Cyotek.WebCopy.CommandLineInterface.Resources.Help.txt";
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This method is used to exit with an error code so should handle any error.")]
    protected override int Main()
    {
      CliExitCodes status;
      string project;
      Uri uri;
      WebCopyCommandLineOptions options;

      options = this.Options;
      status = CliExitCodes.Success;

      // Runs first so that a URL taken from the input file can fill an empty FileName before it is
      // checked below.
      this.HandleConfigurationOverrides();

      project = options.FileName;
      uri = null;

      if (string.IsNullOrEmpty(project))
      {
        this.WriteError(SR.ConfigurationNotSpecified);
        status = CliExitCodes.DownloadNotSpecified;
      }
      else if (!Uri.TryCreate(project, UriKind.Absolute, out uri))
      {
        // A value that is not an absolute URI is passed through GetFileName and retried, so a
        // project file path can still become a file URI; if it still fails, uri stays null and no
        // handler runs.
        project = this.GetFileName(project);

        if (!Uri.TryCreate(project, UriKind.Absolute, out uri))
        {
          this.WriteError(SR.ConfigurationNotRecognised);
          status = CliExitCodes.UnsupportedProtocol;
        }
      }

      if (uri != null)
      {
        // Routing order: a web URL without crawling is downloaded once (raw when no XPath is set,
        // otherwise filtered); a web URL with crawling is copied as a site; a file URI must exist
        // and be a recognised project before it is loaded.
        if (!uri.IsFile && !this.IsCrawling)
        {
          if (!UriHelpers.IsHttpOrHttps(uri))
          {
            this.WriteError(string.Format(Resources.ErrorCrawlerProtocol, Uri.UriSchemeHttp, Uri.UriSchemeHttps));
            status = CliExitCodes.UnsupportedProtocol;
          }
          else if (string.IsNullOrEmpty(options.XPath))
          {
            status = this.HandleDownload(uri, options);
          }
          else
          {
            status = this.HandleSingleDownload(uri, options);
          }
        }
        else if (!uri.IsFile)
        {
          status = this.HandleWebsiteCopy(options);
        }
        else if (!File.Exists(project))
        {
          this.WriteError(Resources.ErrorProjectNotFound);
          status = CliExitCodes.ProjectFileNotFound;
        }
        else if (!WebCopyProject.IsProject(project))
        {
          this.WriteError(Resources.ErrorProjectReadOnly);
          status = CliExitCodes.InvalidProject;
        }
        else
        {
          WebCopyProject proj;

          proj = WebCopyProject.Read(project);

          // Command line options are layered over the values stored in the project file before the
          // copy starts.
          OptionsApplier.ApplyOptionsToProject(proj, options);

          status = this.HandleWebsiteCopy(proj);
        }
      }

      // The enum value is returned as the process exit code, so its numeric values make up the
      // program's external contract.
      return (int)status;
    }

    protected override void OnExit()
    {
      // Ends the analytics session that the static Main started before the runner was built.
      AnalyticsBootstrap.ShutdownSession();

      base.OnExit();
    }

    /// <summary>
    /// Returns true only when at least one access rule, explicit or inherited, grants Write and no
    /// rule denies Write; one Deny rule overrides any number of Allow rules.
    /// </summary>
    private static bool CanWriteDirectory(string path)
    {
      DirectorySecurity sec;
      bool hasAccessRights;
      bool canRead;

      canRead = true;
      hasAccessRights = false;

      try
      {
        sec = Directory.GetAccessControl(path);
      }
      catch (PlatformNotSupportedException)
      {
        // no ACLs on this platform (Mono on Linux): a folder that can't be written fails the copy itself
        sec = null;
        // With no ACL to inspect, the folder is treated as writable.
        hasAccessRights = true;
      }

      if (sec != null)
      {
        AuthorizationRuleCollection rules;

        rules = sec.GetAccessRules(true, true, typeof(SecurityIdentifier));

        if (rules != null)
        {
          foreach (FileSystemAccessRule rule in rules)
          {
            // A rule counts only when it carries every Write bit, so a rule granting just part of
            // Write is ignored.
            if ((FileSystemRights.Write & rule.FileSystemRights) == FileSystemRights.Write)
            {
              if (rule.AccessControlType == AccessControlType.Allow)
              {
                hasAccessRights = true;
              }
              else if (rule.AccessControlType == AccessControlType.Deny)
              {
                canRead = false;
              }
            }
          }
        }
      }

      return hasAccessRights && canRead;
    }

    private static bool IsReadOnly(string path)
    {
      bool readOnly;

      // Only exact, case-insensitive matches on the Program Files folder count; a subfolder such
      // as Program Files\Site is judged by its ACL alone.
      readOnly = !CanWriteDirectory(path) || string.Equals(path, Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), StringComparison.OrdinalIgnoreCase);

      // on 64-bit systems, the 32-bit program files folder is treated as read only too
      if (!readOnly && Environment.Is64BitOperatingSystem)
      {
        readOnly = string.Equals(path, Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), StringComparison.OrdinalIgnoreCase);
      }

      return readOnly;
    }

    /// <summary>
    /// The main entrypoint for the application.
    /// </summary>
    private static int Main(string[] args)
    {
      // These must run before the runner is constructed: settings storage, analytics and the
      // plugin assembly resolver are set up first.
      SettingsKey.DefaultSettings = new RegistrySettingsKey();
      AnalyticsBootstrap.InitializeDefault();
      PluginManager.AddAssemblyPath(Resources.PluginFolderPath);
      PluginManager.InitializeAssemblyResolver();

      return new WebCopyConsoleRunner(args).Run();
    }

    /// <summary>
    /// Adds every --header value to each outgoing request; "X-Test: a:b" splits at the first colon
    /// into name "X-Test" and value "a:b", while an entry with no colon becomes a header name with
    /// a null value.
    /// </summary>
    private void OnRequesting(object sender, HttpRequestEventArgs e)
    {
      string[] headers;

      headers = this.Options.Headers;

      if (headers != null)
      {
        foreach (string pair in headers)
        {
          string name;
          string value;
          int idx;

          idx = pair.IndexOf(':');
          if (idx == -1)
          {
            name = pair;
            value = null;
          }
          else
          {
            name = pair.Substring(0, idx).Trim();
            value = pair.Substring(idx + 1).Trim();
          }

          e.Request.Headers.Add(name, value);
        }
      }
    }

    /// <summary>
    /// Completes the console line that OnResponseProcessing began. The first match in this order
    /// wins: exception, error text, skip reason, non-success status, then success.
    /// </summary>
    private void OnResponseProcessed(object sender, UriEventArgs e)
    {
      LinkInfo link;

      // The link map is read through the sender, so this handler only works when raised by a
      // WebCrawler whose map already holds the URI.
      link = ((WebCrawler)sender).Settings.LinkMap[e.Uri];

      if (link.Exception != null)
      {
        this.WriteError(link.Exception.GetBaseException().Message);
      }
      else if (!string.IsNullOrEmpty(link.ErrorText))
      {
        this.WriteError(link.ErrorText);
      }
      else if (link.SkipReason != SkipReason.None)
      {
        this.WriteWarning(link.SkipReason.GetEnumDescription());
      }
      else if (!HttpClient.IsSucessResponse(link.HttpStatus))
      {
        this.WriteError(HttpClient.GetStatusDesription(link.HttpStatus));
      }
      else
      {
        this.WriteSuccess(HttpClient.GetStatusDesription(link.HttpStatus));
      }
    }

    /// <summary>
    /// Writes the URL and a separator with no line end; the matching Processed event writes the
    /// result on the same line.
    /// </summary>
    private void OnResponseProcessing(object sender, UriCancelEventArgs e)
    {
      this.Write(e.Uri.ToString());
      this.Write(Resources.UrlSeperator);
    }

    private void OnResponseRemapped(object sender, UriEventArgs e)
    {
      this.WriteSuccess(Resources.PassMapped);
    }

    private void OnResponseRemapping(object sender, UriCancelEventArgs e)
    {
      this.Write(Resources.PassMessage);
      this.Write(e.Uri.ToString());
      this.Write(Environment.NewLine);
    }

    /// <summary>
    /// Marks every per-URI exception as handled, so one failing link does not stop the crawl; the
    /// error still reaches the console through the link's recorded exception in
    /// OnResponseProcessed.
    /// </summary>
    private void OnUriException(object sender, UriExceptionEventArgs e)
    {
      e.ExceptionHandled = true;
    }

    private CliExitCodes HandleWebsiteCopy(WebCopyProject webProject)
    {
      CliExitCodes status;
      bool analyze;

      // In analyze mode no files are written, which is why the save folder check below is skipped
      // for it.
      analyze = this.Options.Analyze;

      if (string.IsNullOrEmpty(webProject.Uri))
      {
        this.WriteError(Resources.ErrorNoUri);
        status = CliExitCodes.DownloadNotSpecified;
      }
      else
      {
        Uri uri;

        if (!Uri.TryCreate(webProject.Uri, UriKind.Absolute, out uri) || !UriHelpers.IsHttpOrHttps(uri))
        {
          this.WriteError(string.Format(Resources.ErrorCrawlerProtocol, Uri.UriSchemeHttp, Uri.UriSchemeHttps));
          status = CliExitCodes.UnsupportedProtocol;
        }
        else if (!analyze && string.IsNullOrEmpty(webProject.SaveFolder))
        {
          this.WriteError(Resources.ErrorNoSaveFolder);
          status = CliExitCodes.InvalidOutput;
        }
        else if (webProject.UseExternalLogin)
        {
          this.WriteError(Resources.ErrorNoExternalLogin);
          status = CliExitCodes.InvalidConfiguration;
        }
        else
        {
          WebsiteCopier copier;

          // Disables the default agent so that the UserAgent set here, or the one already in the
          // project, is the one sent.
          webProject.UseDefaultUserAgent = false;

          if (string.IsNullOrEmpty(webProject.UserAgent))
          {
            webProject.UserAgent = UserAgentBuilder.GetUserAgent(typeof(HttpClient).Assembly);
          }

          copier = new WebsiteCopier(webProject);

          // The subscriber wraps the copier for the length of the run; the console handlers are
          // attached only for that same span and detached before it is disposed.
          using (CrawlEventSubscriber facade = new CrawlEventSubscriber(copier))
          {
            copier.Processing += this.OnResponseProcessing;
            copier.Remapping += this.OnResponseRemapping;
            copier.Processed += this.OnResponseProcessed;
            copier.UriException += this.OnUriException;
            copier.Remapped += this.OnResponseRemapped;

            if (!analyze)
            {
              copier.CopyWebsite();
            }
            else
            {
              copier.Analyze();
            }

            copier.Remapped -= this.OnResponseRemapped;
            copier.UriException -= this.OnUriException;
            copier.Remapping -= this.OnResponseRemapping;
            copier.Processing -= this.OnResponseProcessing;
            copier.Processed -= this.OnResponseProcessed;
          }

          // Only cancellation is reported as failure; a run in which individual links failed still
          // returns Success.
          status = copier.Canceled ? CliExitCodes.WebException : CliExitCodes.Success;
        }
      }

      return status;
    }

    private void HandleConfigurationOverrides()
    {
      WebCopyCommandLineOptions options;

      options = this.Options;

      // Only when no URL or project was given: the first URI parsed from the input file becomes
      // the start address, and an empty list leaves FileName empty so Main reports the missing
      // configuration.
      if (string.IsNullOrEmpty(options.FileName))
      {
        if (!string.IsNullOrEmpty(options.InputFile))
        {
          UriListParser parser;

          parser = new UriListParser();
          parser.Parse(options.InputFile);

          if (parser.Items.Count > 0)
          {
            Uri uri;

            uri = parser.Items[0];

            options.FileName = uri.OriginalString;
          }
        }
      }
    }

    /// <summary>
    /// Handles the download of a single resource.
    /// </summary>
    /// <param name="uri">The URI to download.</param>
    /// <param name="options">The options.</param>
    /// <param name="downloadLogic">The download logic.</param>
    /// <returns>The download status.</returns>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Should report any errors")]
    private CliExitCodes HandleDownload(Uri uri, WebCopyCommandLineOptions options, Action<HttpClient, Uri, WebCopyCommandLineOptions, Stream> downloadLogic)
    {
      CliExitCodes status;
      Stream outStream;

      // A null stream means the output path could not be resolved; the error was already written,
      // so only the exit code is set here.
      outStream = this.GetOutputStream(uri, options);

      if (outStream != null)
      {
        HttpClient client;

        // The client arrives with OnRequesting attached; the finally block detaches it whatever
        // the outcome.
        client = this.CreateClient();

        this.ApplyConfiguration(uri, options, client);

        try
        {
          // The cookie jar is written only after a successful download, so it holds cookies
          // received during this request.
          downloadLogic(client, uri, options, outStream);

          // Write out cookie files if requested
          if (!string.IsNullOrEmpty(options.CookieJarOutputFile))
          {
            NetscapeCookieParser.Default.Write(client.CookieContainer, options.CookieJarOutputFile);
          }

          status = CliExitCodes.Success;
        }
        catch (WebException ex)
        {
          this.WriteError(ex.GetBaseException().Message);
          status = CliExitCodes.WebException;
        }
        finally
        {
          client.Requesting -= this.OnRequesting;
        }
      }
      else
      {
        status = CliExitCodes.InvalidConfiguration;
      }

      return status;
    }

    /// <summary>
    /// Handles the download of a single resource.
    /// </summary>
    /// <param name="uri">The URI to download.</param>
    /// <param name="options">The configuration.</param>
    /// <returns>The download status.</returns>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to ensure any error condition is returned.")]
    private CliExitCodes HandleDownload(Uri uri, WebCopyCommandLineOptions options)
    {
      CliExitCodes status;

      // The raw download copies the response body straight to the output stream with no parsing.
      status = this.HandleDownload(uri, options, (client, source, config, stream) => client.Download(source, stream));

      return status;
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors should be caught and returned an appropriate code.")]
    private Stream GetOutputStream(Uri uri, WebCopyCommandLineOptions options)
    {
      Stream outputStream;

      if (!string.IsNullOrEmpty(options.OutputFileName))
      {
        string path;

        path = this.GetFileName(options.OutputFileName);

        // if the output is a directory, use the last segment of the url as the file name
        if (Directory.Exists(path))
        {
          int idx;

          idx = uri.AbsolutePath.LastIndexOf('/');

          if (!uri.AbsolutePath.EndsWith('/') && idx != -1 && uri.AbsolutePath.Length - idx >= 1)
          {
            path = Path.Combine(path, uri.AbsolutePath.Substring(idx + 1));
          }
          else
          {
            this.WriteError(SR.ErrorOutput);
            path = null;
          }
        }
        else
        {
          // A path that is not an existing folder is treated as a file path, and its parent folder
          // is created first.
          Directory.CreateDirectory(Path.GetDirectoryName(path));
        }

        if (!string.IsNullOrEmpty(path))
        {
          outputStream = File.Create(path);
        }
        else
        {
          outputStream = null;
        }
      }
      else
      {
        // With no output name, the download goes to standard output.
        outputStream = Console.OpenStandardOutput();
      }

      return outputStream;
    }

    /// <summary>
    /// Handles the download of a single resource.
    /// </summary>
    /// <param name="uri">The URI to download.</param>
    /// <param name="options">The options.</param>
    /// <returns>The download status.</returns>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to ensure any error condition is returned.")]
    private CliExitCodes HandleSingleDownload(Uri uri, WebCopyCommandLineOptions options)
    {
      CliExitCodes status;

      // Passes ProcessDownload as the download step, so the page is parsed and filtered instead of
      // copied raw.
      status = this.HandleDownload(uri, options, this.ProcessDownload);

      return status;
    }

    /// <summary>
    /// Applies the command line configuration to the HTTP client.
    /// </summary>
    /// <param name="uri">The URI to download.</param>
    /// <param name="options">The configuration.</param>
    /// <param name="client">The client.</param>
    private void ApplyConfiguration(Uri uri, WebCopyCommandLineOptions options, HttpClient client)
    {
      // Client cookie handling must run first because it rewrites options.Cookies, which
      // ConfigureHttpClient then receives.
      this.ApplyClientConfiguration(options, client);
      OptionsApplier.ConfigureHttpClient(client, uri, options);
    }

    private void ApplyClientConfiguration(WebCopyCommandLineOptions options, HttpClient client)
    {
      string[] cookies;

      // Entries without "=" are treated as Netscape cookie files and loaded into the client's
      // container; name=value entries are kept, and options.Cookies is replaced with just those.
      cookies = options.Cookies;

      if (cookies != null)
      {
        List<string> list;

        list = new List<string>();

        for (int i = 0; i < options.Cookies.Length; i++)
        {
          string cookieFile;

          cookieFile = options.Cookies[i];

          // if this isn't a name=value pair, assume it's a netscape cookie file
          if (cookieFile.IndexOf('=') == -1)
          {
            Web.Crawler.WebCrawler.LoadCookies(client.CookieContainer, this.GetFileName(cookieFile), options.DiscardSessionCookies ?? false);
          }
          else
          {
            list.Add(cookieFile);
          }
        }

        options.Cookies = list.ToArray();
      }
    }

    private HttpClient CreateClient()
    {
      HttpClient client;

      client = new HttpClient();
      client.Requesting += this.OnRequesting;

      return client;
    }

    private void ProcessDownload(HttpClient client, Uri uri, WebCopyCommandLineOptions options, Stream destinationStream)
    {
      // The whole response is buffered in memory and rewound so the HTML parser reads it from the
      // start.
      using (MemoryStream stream = new MemoryStream())
      {
        client.Download(uri, stream);
        stream.Position = 0;

        string nl;

        nl = options.XPathSeparator;

        if (string.IsNullOrEmpty(nl))
        {
          nl = Environment.NewLine;
        }

        HtmlDocument doc;
        StringBuilder builder;

        doc = new HtmlDocument();
        doc.Load(stream);

        builder = new StringBuilder();

        // Matches are joined with the separator, which defaults to a newline; each match
        // contributes its inner text, or the named attribute's value when XPathSelect is set.
        // Three matches "a", "b", "c" give "a\nb\nc".
        using (IEnumerator<HtmlNode> enumerator = doc.SelectNodes(options.XPath).GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            HtmlNode node;

            node = enumerator.Current;

            if (builder.Length > 0)
            {
              builder.Append(nl);
            }

            builder.Append(string.IsNullOrEmpty(options.XPathSelect) ? node.InnerText : node.GetAttributeValue(options.XPathSelect));
          }
        }

        destinationStream.Write(builder.ToString());
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any error needs to be adequately returned to caller.")]
    private CliExitCodes HandleWebsiteCopy(WebCopyCommandLineOptions options)
    {
      CliExitCodes status;
      string saveFolder;
      WebCopyProject proj;

      // Site copies built from options need an existing output folder that passes the read-only
      // check; nothing here creates it.
      saveFolder = this.GetPathName(options.OutputFileName);

      if (!Directory.Exists(saveFolder))
      {
        this.WriteError(Resources.ErrorSaveFolderNotFound);
        status = CliExitCodes.InvalidOutput;
      }
      else if (IsReadOnly(saveFolder))
      {
        this.WriteError(Resources.RootFolderUnwritable);
        status = CliExitCodes.InvalidOutput;
      }
      else
      {
        // Domain subfolders are switched off so files go straight into the chosen folder, unless
        // the applied options change that.
        proj = new WebCopyProject { CreateFolderForDomain = false };

        OptionsApplier.ApplyOptionsToProject(proj, options);

        status = this.HandleWebsiteCopy(proj);
      }

      return status;
    }

    #endregion
  }
}
