/*
 * Holds the values given on the WebCopy command line, one property per switch, with switch names
 * set by CommandLineArgument attributes and a CommandLineTokenizer handed to the base class.
 * OptionsApplier reads these values to configure the project and the HTTP client. Switches that
 * change project settings use nullable bools, so an absent switch stays null and can be told apart
 * from an explicit false. Integer and enum options instead rely on zero meaning not given.
 */
using Cyotek.CLI;
using Cyotek.Web.Crawler;

namespace Cyotek.WebCopy.CommandLineInterface
{
  /// <summary>
  /// Defines various command line options.
  /// </summary>
  internal sealed class WebCopyCommandLineOptions : ConsoleCommandLineOptions, ICommandLineOptions
  {
    #region Fields

    private string _cookieJarOutputFile;

    private string[] _cookies;

    /// <summary>
    /// This is left at the enum's zero value when no mode is given, and OptionsApplier treats zero
    /// as unset.
    /// </summary>
    private CrawlMode _crawlMode;

    /// <summary>
    /// This stays null until the switch is given, so the project's own setting is left alone.
    /// </summary>
    private bool? _discardSession;

    private string _fileName;

    private string[] _headers;

    private string _inputFile;

    /// <summary>
    /// Zero means no value was given, and OptionsApplier applies only values above zero.
    /// </summary>
    private int _maxRedirect;

    private string _outputFileName;

    private string _proxyPassword;

    private string _proxyServer;

    private string _proxyUserName;

    private string _userAgent;

    private bool? _emptyOutputFolder;
    private bool? _noRemap;
    private bool? _prehead;
    private bool _analyze;
    private string _xPathQuery;
    private string _xPathSelect;
    private string _xPathSeparator;

    #endregion Fields

    /// <summary>
    /// Bound to the xpath switch; OptionsApplier does not read this or the other two XPath values.
    /// </summary>
    [CommandLineArgument(Name = "xpath")]
    public string XPath
    {
      get
      {
        return this._xPathQuery;
      }
      set
      {
        this._xPathQuery = value;
      }
    }

    [CommandLineArgument(Name = "xpath-select")]
    public string XPathSelect
    {
      get
      {
        return this._xPathSelect;
      }
      set
      {
        this._xPathSelect = value;
      }
    }

    [CommandLineArgument(Name = "xpath-separator")]
    public string XPathSeparator
    {
      get
      {
        return this._xPathSeparator;
      }
      set
      {
        this._xPathSeparator = value;
      }
    }

    #region Constructors

    /// <summary>
    /// Initialises a new instance of the <see cref="WebCopyCommandLineOptions" /> class.
    /// </summary>
    public WebCopyCommandLineOptions(CommandLineTokenizer tokenizer)
      : base(tokenizer)
    {
    }

    #endregion Constructors

    #region Interface Properties

    /// <summary>
    /// Analyze is a plain bool, so it is false whenever the switch is absent.
    /// </summary>
    [CommandLineArgument(Name = "analyze")]
    public bool Analyze
    {
      get
      {
        return this._analyze;
      }
      set
      {
        this._analyze = value;
      }
    }

    /// <inheritdoc />
    [CommandLineArgument(Name = "cookie-jar", ShortName = "c", Hint = CommandLineArgumentHint.FileName)]
    public string CookieJarOutputFile
    {
      get
      {
        return this._cookieJarOutputFile;
      }
      set
      {
        this._cookieJarOutputFile = value;
      }
    }

    /// <inheritdoc />
    [CommandLineArgument(Name = "cookie", ShortName = "b")]
    public string[] Cookies
    {
      get
      {
        // Entries may be name=value cookies or other values, and OptionsApplier adds to the
        // project only the name=value entries that are not existing file paths.
        return this._cookies;
      }
      set
      {
        this._cookies = value;
      }
    }

    [CommandLineArgument(Name = "mode")]
    public CrawlMode CrawlMode
    {
      get
      {
        return this._crawlMode;
      }
      set
      {
        this._crawlMode = value;
      }
    }

    /// <inheritdoc />
    [CommandLineArgument(Name = "nomap")]
    public bool? DisableUriRemapping
    {
      get
      {
        // Backs the nomap switch, and a non-null value is copied to the project's
        // DisableUriRemapping.
        return this._noRemap;
      }
      set
      {
        this._noRemap = value;
      }
    }

    /// <inheritdoc />
    [CommandLineArgument(Name = "discard-session-cookies", ShortName = "j")]
    public bool? DiscardSessionCookies
    {
      get
      {
        return this._discardSession;
      }
      set
      {
        this._discardSession = value;
      }
    }

    [CommandLineArgument(Name = "empty")]
    public bool? EmptyOutputFolder
    {
      get
      {
        // Backs the empty switch, which controls whether the save folder is emptied before the
        // crawl.
        return this._emptyOutputFolder;
      }
      set
      {
        this._emptyOutputFolder = value;
      }
    }

    /// <summary>
    /// Taken from the first positional argument rather than a named switch, it becomes the crawl
    /// URI only when it is an http or https address.
    /// </summary>
    [CommandLineArgument(Index = 1)]
    public string FileName
    {
      get
      {
        return this._fileName;
      }
      set
      {
        this._fileName = value;
      }
    }

    /// <inheritdoc />
    [CommandLineArgument(Name = "header")]
    public string[] Headers
    {
      get
      {
        // Each value is appended to the project's custom headers.
        return this._headers;
      }
      set
      {
        this._headers = value;
      }
    }

    /// <inheritdoc />
    [CommandLineArgument(Name = "input-file", ShortName = "i", Hint = CommandLineArgumentHint.FileName)]
    public string InputFile
    {
      get
      {
        return this._inputFile;
      }
      set
      {
        this._inputFile = value;
      }
    }

    /// <inheritdoc />
    [CommandLineArgument(Name = "max-redirect")]
    public int MaxRedirect
    {
      get
      {
        return this._maxRedirect;
      }
      set
      {
        this._maxRedirect = value;
      }
    }

    /// <inheritdoc />
    [CommandLineArgument(Name = "no-directories", ShortName = "nd")]
    public bool NoDirectories { get; set; }

    /// <inheritdoc />
    [CommandLineArgument(Name = "output", ShortName = "o", Hint = CommandLineArgumentHint.FileName)]
    public string OutputFileName
    {
      get
      {
        return this._outputFileName;
      }
      set
      {
        this._outputFileName = value;
      }
    }

    /// <inheritdoc />
    [CommandLineArgument(Name = "proxy-password")]
    public string ProxyPassword
    {
      get
      {
        return this._proxyPassword;
      }
      set
      {
        this._proxyPassword = value;
      }
    }

    /// <inheritdoc />
    [CommandLineArgument(Name = "proxy")]
    public string ProxyServer
    {
      get
      {
        // The proxy server, user and password switches are each applied only when their value is
        // not whitespace.
        return this._proxyServer;
      }
      set
      {
        this._proxyServer = value;
      }
    }

    /// <inheritdoc />
    [CommandLineArgument(Name = "proxy-user")]
    public string ProxyUserName
    {
      get
      {
        return this._proxyUserName;
      }
      set
      {
        this._proxyUserName = value;
      }
    }

    /// <inheritdoc />
    [CommandLineArgument(Name = "recursive")]
    public bool Recursive { get; set; }

    [CommandLineArgument(Name = "prehead")]
    public bool? UseHeaderChecking
    {
      get
      {
        // Backs the prehead switch, which maps onto the project's UseHeaderChecking.
        return this._prehead;
      }
      set
      {
        this._prehead = value;
      }
    }

    /// <inheritdoc />
    [CommandLineArgument(Name = "useragent")]
    public string UserAgent
    {
      get
      {
        // A whitespace-only user agent is ignored by OptionsApplier for both the client and the
        // project.
        return this._userAgent;
      }
      set
      {
        this._userAgent = value;
      }
    }

    #endregion Interface Properties
  }
}
