using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using Cyotek.Analytics.Client;
using Cyotek.Collections;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Crawls a web site, downloading its content for future analysis.
  /// </summary>
  public partial class WebCrawler : IDisposable
  {
    #region Instance Fields

    private readonly HttpClient httpClient;

    private readonly Dictionary<string, bool> headerCheckCache;

    private readonly IDictionary<string, string> directoryNames;

    private readonly UniquePathBuilder fileNameBuilder;

    private readonly IDictionary<Uri, PendingRequest> cacheEntries;

    private readonly Stopwatch downloadTimer;

    /// <summary>
    /// The synchronization object.
    /// </summary>
    private readonly object syncRoot = new object();

    private bool acceptAllTypes;

    private string acceptLanguageText;

    private CrawlerRegistry.Registry registry;

    private bool useTempFiles;

    private Uri rootUri;

    /// <summary>
    /// The cache path.
    /// </summary>
    private string cachePathValue;

    private bool cancelRequested;

    private bool hasCrawlFailed;

    private CrawlMode crawlMode;

    private AuthenticationCredential credential;

    private int currentRequestIndex;

    private string[] defaultDocuments;

    private CrawlerRegistry documentCrawlerRegistry;

    private bool continueOnError;

    private bool crawlLinkedResources;

    private int downloadCounter;

    private DateTime endedAt;

    private EventHandlerList eventHandlers;

    private IExpressionService expressionService;

    private bool forceDownloadFlag;

    private bool allowRedirects;

    private bool skipCache;

    private bool hasIncludeRules;

    private bool isRecursive;

    /// <summary>
    /// The HTTP buffer size.
    /// </summary>
    private int httpBufferSizeValue;

    private bool isAnalyzedFlag;

    private bool allowExternal;

    private bool cancelPendingFlag;

    private bool hasPendingWork;

    private bool isDisposed;

    private int maximumDepth;

    private int maxDepthValue;

    private int maxRetries;

    private int maxRedirects;

    private int maxBytes;

    private int maxConnectionsPerHost;

    private int bufferSize;

    private MetaProviderHint metaProviderHint;

    private MetaProviderContainer metaProviders;

    private int timeoutSeconds;

    private bool useCache;

    private SecurityProtocolType securityProtocol;

    /// <summary>
    /// The origin report option.
    /// </summary>
    private OriginReportOption originReportOption;

    private FilterCollection filters;

    /// <summary>
    /// The queue.
    /// </summary>
    private PriorityQueue<UriInfo> uriQueue;

    /// <summary>
    /// The preserve cache.
    /// </summary>
    private bool preserveCacheFlag;

    private HashSet<string> visitedUris;

    private WebCrawlerProject project;

    private DateTime requestStartTime;

    /// <summary>
    /// The temp files.
    /// </summary>
    private TempFileCollection tempFiles;

    private long totalBytes;

    private int requestCount;

    private bool keepDownloads;

    private Dictionary<string, int> hostCounts;

    private IUriTransformationService uriTransformer;

    private bool skipLengthCheck;

    private Counter analyzeAnalyticsCounter;

    private Counter analyticsCounter;

    private Counter contentTypeByteCounter;

    private Counter pageAnalyticsCounter;

    #endregion Instance Fields

    #region Instance Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WebCrawler"/> class.
    /// </summary>
    public WebCrawler()
      : this(new HttpClient())
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WebCrawler"/> class.
    /// </summary>
    /// <param name="settings">The settings to use when crawling.</param>
    public WebCrawler(WebCrawlerProject settings)
      : this(new HttpClient(), settings)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WebCrawler"/> class.
    /// </summary>
    /// <param name="client">The HttpClient to use when web requests are performed.</param>
    /// <exception cref="System.ArgumentNullException">client</exception>
    public WebCrawler(HttpClient client)
    {
      // The check runs before any field is set, so a null client never leaves a half-initialised
      // crawler.
      if (client == null)
      {
        throw new ArgumentNullException("client");
      }

      downloadTimer = new Stopwatch();
      fileNameBuilder = new UniquePathBuilder();
      cacheEntries = new Dictionary<Uri, PendingRequest>();
      // Keys in this cache are compared without regard to case.
      headerCheckCache = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

      // Unlike the header cache, this dictionary uses the default comparer, so its keys are
      // case-sensitive.
      directoryNames = new Dictionary<string, string>();
      httpClient = client;

      documentCrawlerRegistry = new CrawlerRegistry(this);
      metaProviders = new MetaProviderContainer();
      expressionService = new DefaultExpressionService();
      // The transformer is built with the expression service created on the line above. Assigning
      // ExpressionService later only changes the field and does not replace this transformer.
      uriTransformer = new DefaultUriTransformationService(expressionService);

      // The crawler subscribes to the client's progress event here. A client shared between
      // crawlers would raise progress to each of them.
      httpClient.Progress += OnDownloadProgressInternal;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WebCrawler"/> class.
    /// </summary>
    /// <param name="client">The HttpClient to use when web requests are performed.</param>
    /// <param name="crawlerSettings">The crawler project.</param>
    public WebCrawler(HttpClient client, WebCrawlerProject crawlerSettings)
      : this(client)
    {
      // Chaining to the client constructor means every field is initialised before the settings
      // are stored. The settings may still be null here.
      project = crawlerSettings;
    }

    #endregion Instance Constructors

    #region Events

    #region Action

    /// <summary>
    /// Occurs after the site has been completely analysed.
    /// </summary>
    [Category("Action")]
    public event EventHandler<AsyncCompletedEventArgs> AnalyzeAsyncCompleted
    {
      // Adding goes through Events, which creates the handler list on first use.
      add => this.Events.AddHandler(AnalyzeAsyncCompletedKey, value);
      remove
      {
        // Removal reads the field directly rather than Events, so removing before any handler was
        // added does not allocate a list and does nothing.
        var list = eventHandlers;

        list?.RemoveHandler(AnalyzeAsyncCompletedKey, value);
      }
    }

    /// <summary>
    /// Occurs when the site has been analysed.
    /// </summary>
    [Category("Action")]
    public event EventHandler Analyzed
    {
      add => this.Events.AddHandler(AnalyzedKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(AnalyzedKey, value);
      }
    }

    /// <summary>
    /// Occurs before the site has been analysed.
    /// </summary>
    [Category("Action")]
    public event EventHandler Analyzing
    {
      add => this.Events.AddHandler(AnalyzingKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(AnalyzingKey, value);
      }
    }

    /// <summary>
    /// Occurs when an authentication challenge is received, and authentication data is required by the crawler.
    /// </summary>
    [Category("Action")]
    public event EventHandler<AuthenticationEventArgs> AuthorizationRequest
    {
      add => this.Events.AddHandler(AuthorizationRequestKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(AuthorizationRequestKey, value);
      }
    }

    /// <summary>
    /// We've done crawling and analysis.
    /// </summary>
    [Category("")]
    public event EventHandler Crawled
    {
      add => this.Events.AddHandler(CrawledKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(CrawledKey, value);
      }
    }

    /// <summary>
    /// Occurs when an exception (other than UriException) was raised while crawling or analyzing.
    /// </summary>
    [Category("Action")]
    public event EventHandler<ExceptionEventArgs> CrawlException
    {
      add => this.Events.AddHandler(CrawlExceptionKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(CrawlExceptionKey, value);
      }
    }

    /// <summary>
    /// We're about to crawl and analyze.
    /// </summary>
    [Category("")]
    public event EventHandler Crawling
    {
      add => this.Events.AddHandler(CrawlingKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(CrawlingKey, value);
      }
    }

    /// <summary>
    /// Occurs after a document has been downloaded.
    /// </summary>
    [Category("Action")]
    public event EventHandler<DownloadEventArgs> Downloaded
    {
      add => this.Events.AddHandler(DownloadedKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(DownloadedKey, value);
      }
    }

    /// <summary>
    /// Occurs before a document is downloaded.
    /// </summary>
    [Category("Action")]
    public event EventHandler<UriCancelEventArgs> Downloading
    {
      add => this.Events.AddHandler(DownloadingKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(DownloadingKey, value);
      }
    }

    /// <summary>
    /// Occurs during a download, to monitor its progress.
    /// </summary>
    [Category("Action")]
    public event EventHandler<DownloadProgressEventArgs> DownloadProgress
    {
      add => this.Events.AddHandler(DownloadProgressKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(DownloadProgressKey, value);
      }
    }

    [Category("Action")]
    public event EventHandler<LinkInfoEventArgs> LinkInfoPopulated
    {
      add => this.Events.AddHandler(LinkInfoPopulatedKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(LinkInfoPopulatedKey, value);
      }
    }

    /// <summary>
    /// Occurs when a document has been successfully posted.
    /// </summary>
    [Category("Action")]
    public event EventHandler<UriEventArgs> Posted
    {
      add => this.Events.AddHandler(PostedKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(PostedKey, value);
      }
    }

    /// <summary>
    /// Occurs when a document is about to be posted.
    /// </summary>
    [Category("Action")]
    public event EventHandler<UriCancelEventArgs> Posting
    {
      add => this.Events.AddHandler(PostingKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(PostingKey, value);
      }
    }

    /// <summary>
    /// Occurs after a document has been successfully processed.
    /// </summary>
    [Category("Action")]
    public event EventHandler<UriEventArgs> Processed
    {
      add => this.Events.AddHandler(ProcessedKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(ProcessedKey, value);
      }
    }

    /// <summary>
    /// Occurs before a document has been processed.
    /// </summary>
    [Category("Action")]
    public event EventHandler<UriCancelEventArgs> Processing
    {
      add => this.Events.AddHandler(ProcessingKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(ProcessingKey, value);
      }
    }

    /// <summary>
    /// Occurs after a document has had all its URIs remapped.
    /// </summary>
    [Category("Action")]
    public event EventHandler<UriEventArgs> Remapped
    {
      add => this.Events.AddHandler(RemappedKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(RemappedKey, value);
      }
    }

    /// <summary>
    /// Occurs before the URIs of a document have been remapped. Setting Cancel to true will result in all URIs being left unchanged.
    /// </summary>
    [Category("Action")]
    public event EventHandler<UriCancelEventArgs> Remapping
    {
      add => this.Events.AddHandler(RemappingKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(RemappingKey, value);
      }
    }

    /// <summary>
    /// Occurs after URIs have been scanned in a document.
    /// </summary>
    [Category("Action")]
    public event EventHandler<UriEventArgs> Scanned
    {
      add => this.Events.AddHandler(ScannedKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(ScannedKey, value);
      }
    }

    /// <summary>
    /// Occurs before URIs are scanned in a document.
    /// </summary>
    [Category("Action")]
    public event EventHandler<UriCancelEventArgs> Scanning
    {
      add => this.Events.AddHandler(ScanningKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(ScanningKey, value);
      }
    }

    /// <summary>
    /// Occurs when an error occured while trying to process a URI.
    /// </summary>
    [Category("Action")]
    public event EventHandler<UriExceptionEventArgs> UriException
    {
      add => this.Events.AddHandler(UriExceptionKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(UriExceptionKey, value);
      }
    }

    /// <summary>
    /// Occurs when an URI is skipped, typically due to a filter match.
    /// </summary>
    [Category("Action")]
    public event EventHandler<UriSkippedEventArgs> UriSkipped
    {
      add => this.Events.AddHandler(UriSkippedKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(UriSkippedKey, value);
      }
    }

    #endregion Action

    #region CurrentRequest

    /// <summary>
    /// Occurs when the current request changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler CurrentRequestChanged
    {
      add => this.Events.AddHandler(CurrentRequestChangedKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(CurrentRequestChangedKey, value);
      }
    }

    #endregion CurrentRequest

    #region TotalRequests

    /// <summary>
    /// Occurs when the total requests changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler TotalRequestsChanged
    {
      add => this.Events.AddHandler(TotalRequestsChangedKey, value);
      remove
      {
        var list = eventHandlers;

        list?.RemoveHandler(TotalRequestsChangedKey, value);
      }
    }

    #endregion TotalRequests

    #region CertificateError

    /// <summary>
    /// Occurs when a certificate error is encountered.
    /// </summary>
    [Category("Action")]
    public static event EventHandler<CertificateErrorEventArgs> CertificateError
    {
      // The handler is static and so shared by every crawler in the process, and subscriptions may
      // come from any thread. Each attempt builds a new combined delegate from a snapshot and
      // publishes it only if the field still holds that snapshot. If another thread changed it in
      // between, the loop retries with the newer value, so no subscription is lost.
      add
      {
        EventHandler<CertificateErrorEventArgs> handler;
        EventHandler<CertificateErrorEventArgs> initialHandler = certificateErrorHandler;

        do
        {
          handler = initialHandler;
          EventHandler<CertificateErrorEventArgs> newEvent = (EventHandler<CertificateErrorEventArgs>)Delegate.Combine(handler, value);
          // CompareExchange returns the value the field held before the call. If that matches the
          // snapshot, the swap took effect and the loop exits.
          initialHandler = Interlocked.CompareExchange(ref certificateErrorHandler, newEvent, handler);
        }
        while (handler != initialHandler);
      }
      // Removal follows the same compare-and-swap loop as add. Removing a handler that was never
      // added leaves the delegate unchanged, and the loop then ends after one pass.
      remove
      {
        EventHandler<CertificateErrorEventArgs> handler;
        EventHandler<CertificateErrorEventArgs> initialHandler = certificateErrorHandler;

        do
        {
          handler = initialHandler;
          EventHandler<CertificateErrorEventArgs> newEvent = (EventHandler<CertificateErrorEventArgs>)Delegate.Remove(handler, value);
          initialHandler = Interlocked.CompareExchange(ref certificateErrorHandler, newEvent, handler);
        }
        while (handler != initialHandler);
      }
    }

    #endregion CertificateError

    #endregion Events

    #region Fields

    private static readonly object AnalyzeAsyncCompletedKey;

    private static readonly object AnalyzedKey;

    private static readonly object AnalyzingKey;

    private static readonly object AuthorizationRequestKey;

    private static readonly object CrawledKey;

    private static readonly object CrawlExceptionKey;

    private static readonly object CrawlingKey;

    private static readonly object CurrentRequestChangedKey;

    private static readonly object DownloadedKey;

    private static readonly object DownloadingKey;

    private static readonly object DownloadProgressKey;

    private static readonly object LinkInfoPopulatedKey;

    private static readonly object PostedKey;

    private static readonly object PostingKey;

    private static readonly object ProcessedKey;

    private static readonly object ProcessingKey;

    private static readonly object RemappedKey;

    private static readonly object RemappingKey;

    private static readonly object ScannedKey;

    private static readonly object ScanningKey;

    private static readonly object TotalRequestsChangedKey;

    private static readonly object UriExceptionKey;
    private static readonly object UriSkippedKey;

    /// <summary>
    /// These static fields are shared by all WebCrawler instances, not held per crawl.
    /// </summary>
    private static Uri baseUri;

    private static bool ignoreCertificateErrors;

    private static EventHandler<CertificateErrorEventArgs> certificateErrorHandler;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes the <see cref="WebCrawler" /> class.
    /// </summary>
    static WebCrawler()
    {
      // Each key must be a distinct object, because EventHandlerList looks up handlers by
      // reference identity. Two events sharing a key would fire each other's handlers.
      AnalyzeAsyncCompletedKey = new object();
      AnalyzedKey = new object();
      AnalyzingKey = new object();
      AuthorizationRequestKey = new object();
      CrawledKey = new object();
      CrawlExceptionKey = new object();
      CrawlingKey = new object();
      CurrentRequestChangedKey = new object();
      DownloadedKey = new object();
      DownloadingKey = new object();
      DownloadProgressKey = new object();
      LinkInfoPopulatedKey = new object();
      PostedKey = new object();
      PostingKey = new object();
      ProcessedKey = new object();
      ProcessingKey = new object();
      RemappedKey = new object();
      RemappingKey = new object();
      ScannedKey = new object();
      ScanningKey = new object();
      TotalRequestsChangedKey = new object();
      UriExceptionKey = new object();
      UriSkippedKey = new object();

      // http://msdn.microsoft.com/en-us/library/system.net.servicepointmanager.aspx
      ServicePointManager.ServerCertificateValidationCallback += ValidateCertificate;
      // The value is in milliseconds. Idle pooled connections are released after one second, and
      // the setting applies to the whole process.
      ServicePointManager.MaxServicePointIdleTime = 1000;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the default accept language.
    /// </summary>
    /// <value>The default accept language.</value>

    public static string DefaultAcceptLanguage
    {
      get
      {
        CultureInfo culture;
        CultureInfo parentCulture;

        culture = CultureInfo.CurrentCulture;
        parentCulture = culture.Parent;

        // For a current culture of en-GB whose parent is en, this gives "en-GB, en".
        return parentCulture != null ? culture.Name + ", " + parentCulture.Name : culture.Name;
      }
    }

    /// <summary>
    /// Gets the default user agent.
    /// </summary>
    /// <value>The default user agent.</value>

    public static string DefaultUserAgent
    {
      get
      {
        // The agent string is built from the assembly that holds HttpClient, not from this
        // crawler's assembly.
        return UserAgentBuilder.GetUserAgent(typeof(HttpClient).Assembly);
      }
    }

    /// <summary>
    /// Gets or sets a value which indicates whether to accept all content types.
    /// </summary>
    /// <value><c>true</c> if accepting all content types; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public bool AcceptAllContentTypes
    {
      get { return acceptAllTypes; }
      set { acceptAllTypes = value; }
    }

    /// <summary>
    /// Gets or sets the accept language header.
    /// </summary>
    /// <value>The accept language.</value>

    public string AcceptLanguage
    {
      get { return acceptLanguageText; }
      set { acceptLanguageText = value; }
    }

    /// <summary>
    /// Gets or sets the path which will be used to save the cached copy.
    /// </summary>
    /// <value>The cache path.</value>

    [Browsable(false)]
    public string CachePath
    {
      get
      {
        // Reading this property has a side effect when no path is set. It falls back to the system
        // temp folder and switches useTempFiles on, so the first read decides that mode.
        if (string.IsNullOrEmpty(cachePathValue))
        {
          cachePathValue = Path.GetTempPath();

          // The stored path always ends with a backslash, so file names can be appended directly.
          // For example, C:\Temp becomes C:\Temp\.
          if (!cachePathValue.EndsWith(Path.DirectorySeparatorChar))
          {
            cachePathValue += Path.DirectorySeparatorChar;
          }

          useTempFiles = true;
        }

        return cachePathValue;
      }
      set
      {
        // The value must not be null, because EndsWith is called on it straight away.
        cachePathValue = value;

        if (!cachePathValue.EndsWith(Path.DirectorySeparatorChar))
        {
          cachePathValue += Path.DirectorySeparatorChar;
        }

        // An explicitly assigned path, even the temp folder itself, turns temp-file mode off. Only
        // the getter's fallback turns it on.
        useTempFiles = false;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this crawl was cancelled.
    /// </summary>
    /// <value><c>true</c> if canceled; otherwise, <c>false</c>.</value>

    public bool Canceled
    {
      get { return cancelRequested; }
      set { cancelRequested = value; }
    }

    /// <summary>
    /// Gets the cookie container.
    /// </summary>
    /// <value>The cookie container.</value>

    public CookieContainer Cookies
    {
      get
      {
        return httpClient.CookieContainer;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this crawl failed.
    /// </summary>
    /// <value><c>true</c> if failed; otherwise, <c>false</c>.</value>

    public bool CrawlFailed
    {
      get { return hasCrawlFailed; }
      protected set { hasCrawlFailed = value; }
    }

    /// <summary>
    /// Gets the current request.
    /// </summary>
    /// <value>The current request.</value>

    [Browsable(false)]
    public int CurrentRequest
    {
      get { return currentRequestIndex; }
      protected set
      {
        // The change event fires only when the value actually differs. Assigning the same index
        // again raises nothing.
        if (currentRequestIndex != value)
        {
          currentRequestIndex = value;
          this.OnCurrentRequestChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets the document crawlers.
    /// </summary>
    /// <value>The document crawlers.</value>

    public CrawlerRegistry DocumentCrawlers
    {
      get { return documentCrawlerRegistry; }
      protected set { documentCrawlerRegistry = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to [do not throw URI exceptions].
    /// </summary>
    /// <value><c>true</c> if [do not throw URI exceptions]; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public bool DontThrowUriExceptions
    {
      get { return continueOnError; }
      set { continueOnError = value; }
    }

    /// <summary>
    /// Gets the download count.
    /// </summary>
    /// <value>The download count.</value>

    public int DownloadCount
    {
      get { return downloadCounter; }
      protected set { downloadCounter = value; }
    }

    /// <summary>
    /// Gets the date/time at which the crawl was completed, successful or not.
    /// </summary>
    /// <value>The ended date/time.</value>

    public DateTime Ended
    {
      get { return endedAt; }
      protected set { endedAt = value; }
    }

    /// <summary>
    /// Gets or sets the expression service.
    /// </summary>
    /// <value>The expression service.</value>
    public IExpressionService ExpressionService
    {
      get { return expressionService; }
      set { expressionService = value; }
    }

    /// <summary>
    /// Gets or sets the HTTP buffer size.
    /// </summary>
    /// <value>The HTTP buffer size.</value>

    public int HttpBufferSize
    {
      get { return httpBufferSizeValue; }
      set { httpBufferSizeValue = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the site has been analysed.
    /// </summary>
    /// <value><c>true</c> if analyzed; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public bool IsAnalyzed
    {
      get { return isAnalyzedFlag; }
      set { isAnalyzedFlag = value; }
    }

    /// <summary>
    /// Gets a value indicating whether the crawler is analyzing.
    /// </summary>
    /// <value><c>true</c> if analyzing; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public bool IsAnalyzing
    {
      get { return allowExternal; }
      protected set { allowExternal = value; }
    }
    [Browsable(false)]
    public bool IsCancelRequestPending
    {
      get { return cancelPendingFlag; }
      protected set { cancelPendingFlag = value; }
    }

    /// <summary>
    /// Gets a value indicating whether this crawl is crawling.
    /// </summary>
    /// <value><c>true</c> if crawling; otherwise, <c>false</c>.</value>

    [Browsable(false)]
    public bool IsCrawling
    {
      get { return hasPendingWork; }
      protected set { hasPendingWork = value; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is disposed.
    /// </summary>
    /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public bool IsDisposed
    {
      get { return isDisposed; }
    }

    /// <summary>
    /// Gets or sets the value to use in place of the crawler settings max depth.
    /// </summary>
    /// <value>The max depth override.</value>

    [Browsable(false)]
    public int MaxDepthOverride
    {
      // This value is stored separately from the settings and does not modify them.
      get { return maxDepthValue; }
      set { maxDepthValue = value; }
    }

    /// <summary>
    /// Gets or sets the maximum URIs to crawl per host.
    /// </summary>
    /// <value>The max URIs per host.</value>

    [Browsable(false)]
    public int MaxUrisPerHost
    {
      get { return maxConnectionsPerHost; }
      set { maxConnectionsPerHost = value; }
    }

    /// <summary>
    /// Gets or sets the size of the memory buffer to use when caching downloads.
    /// </summary>

    public int MemoryBufferSize
    {
      get
      {
        return bufferSize;
      }
      set
      {
        bufferSize = value;
      }
    }

    /// <summary>
    /// Gets the metadata providers.
    /// </summary>
    /// <value>The metadata providers.</value>

    public MetaProviderContainer MetaProviders
    {
      get { return metaProviders; }
      protected set { metaProviders = value; }
    }

    /// <summary>
    /// Gets or sets the pending cookies.
    /// </summary>
    /// <value>The cookies.</value>

    public FilterCollection PendingCookies
    {
      get
      {
        // The collection is created on first read, so the getter never returns null, even after
        // null has been assigned.
        return filters ?? (filters = new FilterCollection());
      }
      set { filters = value; }
    }

    /// <summary>
    /// Gets the count of pending requests.
    /// </summary>
    /// <value>The pending requests.</value>
    [Browsable(false)]
    public int PendingRequests
    {
      get
      {
        // The field is copied to a local, so the null test and the Count read see the same queue.
        // Before a queue exists this returns 0.
        var queue = uriQueue;
        return queue?.Count ?? 0;
      }
    }

    /// <summary>
    /// Gets or sets the settings to use.
    /// </summary>
    /// <value>The settings.</value>
    [Browsable(false)]
    public WebCrawlerProject Settings
    {
      get { return project; }
      set { project = value; }
    }

    /// <summary>
    /// Gets the date/time at which the crawl was started.
    /// </summary>
    /// <value>The started date/time.</value>

    public DateTime Started
    {
      // There is no setter, so this value can only be set within the class.
      get { return requestStartTime; }
    }

    /// <summary>
    /// Gets total bytes downloaded.
    /// </summary>
    /// <value>The total downloaded bytes.</value>
    public long TotalDownloadedBytes => totalBytes;

    /// <summary>
    /// Gets total requests.
    /// </summary>
    /// <value>The total requests.</value>

    public int TotalRequests
    {
      get { return requestCount; }
      protected set
      {
        // As with CurrentRequest, TotalRequestsChanged is raised only on a real change.
        if (requestCount != value)
        {
          requestCount = value;
          this.OnTotalRequestsChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the URI transformation service.
    /// </summary>
    /// <value>The URI transformation service.</value>
    public IUriTransformationService UriTransformationService
    {
      get { return uriTransformer; }
      set { uriTransformer = value; }
    }

    /// <summary>
    /// The client is exposed through its IHttpClient interface rather than the concrete type held
    /// in the field.
    /// </summary>
    protected Cyotek.Net.Http.IHttpClient Client
    {
      get
      {
        return httpClient;
      }
    }

    /// <summary>
    /// Gets the events.
    /// </summary>
    /// <value>The events.</value>

    protected EventHandlerList Events
    {
      // The list is created lazily on first access. Event removal bypasses this property so that
      // it does not trigger creation.
      get { return eventHandlers ?? (eventHandlers = new EventHandlerList()); }
    }

    /// <summary>
    /// Gets or sets a value which indicates whether to download the file even if already cached.
    /// </summary>
    /// <value><c>true</c> if downloading forcibly; otherwise, <c>false</c>.</value>
    protected bool ForceDownload
    {
      get { return forceDownloadFlag; }
      set { forceDownloadFlag = value; }
    }

    protected bool PreserveCache
    {
      get { return preserveCacheFlag; }
      set { preserveCacheFlag = value; }
    }

    /// <summary>
    /// Gets the temp files.
    /// </summary>
    /// <value>The temp files.</value>
    protected TempFileCollection TempFiles
    {
      get { return tempFiles; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to update last downloaded timestamps.
    /// </summary>
    /// <value><c>true</c> if last downloaded timestamps should be updated; otherwise, <c>false</c>.</value>
    protected bool UpdateLastDownloadedTimestamps
    {
      get { return keepDownloads; }
      set { keepDownloads = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to use disk space estimates.
    /// </summary>
    /// <value><c>true</c> if using disk space estimates; otherwise, <c>false</c>.</value>
    protected bool UseDiskSpaceEstimates
    {
      get { return skipLengthCheck; }
      set { skipLengthCheck = value; }
    }

    #endregion Properties
  }
}
