/*
 * Holds every setting of a crawl project and turns changes to those settings into property-change
 * notifications that mark the project dirty. Scalar properties go through UpdateAssignment.
 * Collections and nested observable objects are bound with event handlers, so an edit inside one
 * is re-raised as a change of this project. That change runs through the OnPropertyChanged
 * override, which sets IsDirty unless updates are locked and clears the additional-host cache.
 * Clone rebuilds a project of the same runtime type through its setters under an update lock. The
 * host and content-type checks combine CrawlMode flags, host relationships, AdditionalHosts
 * patterns and rules. Custom settings are kept as raw dictionaries and built into objects lazily,
 * one name at a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Cyotek.Collections;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler
{
  /// <summary>Defines the settings for a Web Crawler project.</summary>
  /// <seealso cref="System.ICloneable" />
  public class WebCrawlerProject : PropertyNotificationObject, ICloneable
  {
    #region Constants

    /// <summary>The default maximum number of links in a redirect chain.</summary>
    internal const int DefaultRedirectChainLimit = 25;

    #endregion

    #region Fields

    /// <summary>
    /// Case-insensitive host-to-result map read by IsAdditionalHost. OnPropertyChanged empties it
    /// when AdditionalHosts or Uri changes while the host list is non-empty.
    /// </summary>
    private readonly Dictionary<string, bool> _additionalHostCache;

    private string _acceptContentTypes;

    private string _acceptLanguage;

    private FilterCollection _additionalHosts;

    private UriCollection _additionalRootUris;

    private UriListSource _additionalUriSource;

    private string _additionalUriSourceFile;

    private bool _alwaysRequestLatestVersion;

    private AuthenticationCredentialCollection _authenticationCredentials;

    /// <summary>
    /// Cached result of GetBaseFolder. The SaveFolder, CreateFolderForDomain and Uri setters set it
    /// to null so the next call recomputes it.
    /// </summary>
    private string _baseFolder;

    /// <summary>
    /// Cached result of GetBaseUri. The Uri setter resets it to null.
    /// </summary>
    private Uri _baseUri;

    private int _bufferSize;

    private ObservableCollection<int> _cancelationStatusCodes;

    private bool _clearLinkMapBeforeAnalyze;

    private ContentEncoding _contentEncoding;

    private string _cookieJarInputFileName;

    private string _cookieJarOutputFileName;

    private FilterCollection _cookies;

    private bool _crawlAboveRoot;

    private CrawlMode _crawlMode;

    private bool _createFolderForDomain;

    private CustomHeaderCollection _customHeaders;

    /// <summary>
    /// Raw custom settings keyed by setting name. GetCustomSetting removes each entry when it turns
    /// that entry into an object.
    /// </summary>
    private Dictionary<string, Dictionary<string, object>> _customSettingsData;

    private FilterCollection _defaultDocuments;

    private bool _disableUriRemapping;

    private bool _discardSessionCookies;

    private FilterCollection _domainAliases;

    private bool _doNotAskForPasswords;

    private TimeSpan _duration;

    private EmbeddedBrowserMode _embeddedBrowserMode;

    private bool _emptySaveFolderBeforeCrawl;

    private bool _enforceLimitChecks;

    private FilterCollection _excludedContentTypes;

    private bool _extractDataUris;

    /// <summary>
    /// Not raised through change notification. It is set only by the protected constructor, the
    /// protected setter and Clone.
    /// </summary>
    private WebCrawlerFeatureSupport _featureSupport;

    private bool _flattenWebsiteDirectories;

    private FollowModes _followRedirects;

    private ForceHttpsOption _forceHttps;

    private FilterCollection _forceHttpsDomains;

    private FormCollection _forms;

    private bool _honorCanonicalUris;

    private FilterCollection _htmlCrawlExpressions;

    private bool _ignoreCase;

    private bool _ignoreSslErrors;

    private bool _ignoreUnknownContentEncoding;

    private FilterCollection _includedContentTypes;

    private InclusionMode _inclusionMode;

    private bool _keepAlive;

    private bool _keepOriginalExtension;

    private DateTime? _lastCrawled;

    private DateTime _lastSaved;

    private LimitMode _limitMode;

    private LinkInfoCollection _linkMap;

    /// <summary>
    /// Custom setting objects already built by GetCustomSetting, keyed case-insensitively. The
    /// dictionary is created on first use and reset to null by ApplyCustomSettings.
    /// </summary>
    private Dictionary<string, object> _loadedCustomSettings;

    private MaxDepthBehavior _maxDepthBehavior;

    private LimitInfo _maximumDistance;

    private bool _maximumDistanceAppliesToAll;

    private LimitInfo _maximumFiles;

    private LimitInfo _maximumFileSize;

    private int _maximumRedirectChainLinks;

    private LimitInfo _minimumFileSize;

    private OriginReportOption _originReport;

    private PrefixMode _prefixMode;

    private ProxySettings _proxy;

    private FilterCollection _remapExclusions;

    private RemapExtensionsMode _remapExtensions;

    private bool _removeEmptyPathSegments;

    private bool _removeFragments;

    private int _requestsPerMinuteLimit;

    private int _requestsPerSecondLimit;

    private int _requestTimeout;

    private RuleCollection _rules;

    private string _saveFolder;

    private bool _saveHeaders;

    private bool _saveLinkMap;

    private LimitInfo _scanDepth;

    private int _scanIndex;

    private HttpSecurityProtocol _securityProtocol;

    private bool _showExcludedItems;

    private bool _stripQueryString;

    private bool _updateLocalTimestamps;

    private string _uri;

    private UriStringTransformCollection _uriTransforms;

    /// <summary>
    /// Reset to false by the Uri setter whenever the root uri changes.
    /// </summary>
    private bool _uriValidated;

    private bool _useAlternateDirectoryCharacter;

    private bool _useDefaultUserAgent;

    private bool _useExternalLogin;

    private bool _useHeaderChecking;

    private bool _useQueryStringInLocalFileName;

    private string _userAgent;

    private DataCollection _userData;

    private bool _useRecycleBin;

    private int _version;

    #endregion

    #region Constructors

    /// <summary>Initializes a new instance of the <see cref="WebCrawlerProject" /> class.</summary>
    public WebCrawlerProject()
    {
      // Ignoring case lets hosts such as Example.com and example.com share one cache entry.
      this._additionalHostCache = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

      // BindCollection hooks the collection's CollectionChanged and PropertyChanged events. Any
      // later edit is then reported as a change of the matching project property, found through
      // GetPropertyName.
      this.BindCollection<AuthenticationCredentialCollection, AuthenticationCredential>(ref this._authenticationCredentials, new AuthenticationCredentialCollection());

      // BindItem forwards the limit object's own PropertyChanged arguments unchanged through
      // OnCustomSettingsPropertyChanged. Such an edit marks the project dirty but carries the
      // nested object's property name.
      this.BindItem(ref this._maximumDistance, new LimitInfo());
      this.BindItem(ref this._maximumFiles, new LimitInfo());

      this.BindCollection<UriCollection, Uri>(ref this._additionalRootUris, new UriCollection());

      this.BindItem(ref this._scanDepth, new LimitInfo());
      this.BindItem(ref this._maximumFileSize, new LimitInfo());
      this.BindItem(ref this._minimumFileSize, new LimitInfo());

      this.BindCollection<FilterCollection, string>(ref this._excludedContentTypes, new FilterCollection());
      this.BindCollection<FilterCollection, string>(ref this._domainAliases, new FilterCollection());

      this.BindCollection<FilterCollection, string>(ref this._forceHttpsDomains, new FilterCollection());
      this.BindCollection<FilterCollection, string>(ref this._additionalHosts, new FilterCollection());

      this.BindCollection<FilterCollection, string>(ref this._defaultDocuments, new FilterCollection());

      this.BindCollection<RuleCollection, Rule>(ref this._rules, new RuleCollection());

      this.BindCollection<FilterCollection, string>(ref this._remapExclusions, new FilterCollection());

      this.BindCollection<FilterCollection, string>(ref this._cookies, new FilterCollection());

      this.BindCollection<CustomHeaderCollection, CustomHeader>(ref this._customHeaders, new CustomHeaderCollection());

      this.BindCollection<FormCollection, Form>(ref this._forms, new FormCollection());

      this.BindCollection<FilterCollection, string>(ref this._htmlCrawlExpressions, new FilterCollection());

      // The link map is given this project when created. The LinkMap setter repeats the same link
      // for any map assigned later.
      this.BindItem(ref this._linkMap, new LinkInfoCollection(this));

      this.BindItem(ref this._proxy, new ProxySettings());

      this.BindCollection<UriStringTransformCollection, StringTransform>(ref this._uriTransforms, new UriStringTransformCollection());

      this.BindCollection<ObservableCollection<int>, int>(ref this._cancelationStatusCodes, new ObservableCollection<int>());

      this.BindCollection<FilterCollection, string>(ref this._includedContentTypes, new FilterCollection());

      // Assigned through a plain setter, so the data collection is not bound. Edits inside it do
      // not mark the project dirty.
      this.UserData = new DataCollection();

      // The defaults are written straight to fields, so construction raises no change
      // notifications and IsDirty stays false.
      this._updateLocalTimestamps = true;
      // Flags enum: both encodings are enabled together.
      this._contentEncoding = ContentEncoding.GZip | ContentEncoding.Brotli;
      this._useDefaultUserAgent = true;
      this._keepAlive = true;
      this._keepOriginalExtension = true;
      this._inclusionMode = InclusionMode.All;
      this._useHeaderChecking = true;
      this._createFolderForDomain = true;
      this._saveLinkMap = true;
      this._removeFragments = true;
      this._remapExtensions = RemapExtensionsMode.OnlyHtml;
      this._maximumRedirectChainLinks = DefaultRedirectChainLimit;
      this._followRedirects = FollowModes.Internal;
      // With LinkedResources set, IsDownloadableHost(Uri) and IsDownloadableHost(LinkInfo) pass
      // allowAllResources as true and so return true for every host. Under these defaults,
      // IsExternalUri is false for any valid uri.
      this._crawlMode = CrawlMode.Domain | CrawlMode.LinkedResources;
      this._originReport = OriginReportOption.SingleReport;
      this._useAlternateDirectoryCharacter = true;
      this._saveHeaders = true;
      this._additionalUriSource = UriListSource.Collection;
      this._removeEmptyPathSegments = true;
      this._forceHttps = ForceHttpsOption.Never;
      this._ignoreUnknownContentEncoding = true;
    }

    /// <summary>Initializes a new instance of the <see cref="WebCrawlerProject" /> class.</summary>
    /// <param name="featureSupport">One or more flags specifying support for custom features.</param>
    protected WebCrawlerProject(WebCrawlerFeatureSupport featureSupport)
      : this()
    {
      // Runs after the parameterless constructor, so derived projects get every default plus their
      // feature flags.
      this._featureSupport = featureSupport;
    }

    #endregion

    #region Properties

    public string AcceptContentTypes
    {
      get => this._acceptContentTypes;
      // Scalar setters hand the comparison and notification to UpdateAssignment. The setters that
      // act on its result treat true as meaning the value changed.
      set => this.UpdateAssignment(ref this._acceptContentTypes, value);
    }

    public string AcceptLanguage
    {
      get => this._acceptLanguage;
      set => this.UpdateAssignment(ref this._acceptLanguage, value);
    }

    public FilterCollection AdditionalHosts
    {
      get => this._additionalHosts;
      // Replacing a collection moves this project's event handlers from the old instance to the
      // new one. Edits to the discarded collection then stop marking the project dirty.
      set => this.UpdateObservableCollectionAssignment<FilterCollection, string>(ref this._additionalHosts, value, nameof(AdditionalHosts));
    }

    public UriCollection AdditionalRootUris
    {
      get => this._additionalRootUris;
      set => this.UpdateObservableCollectionAssignment<UriCollection, Uri>(ref this._additionalRootUris, value, nameof(AdditionalRootUris));
    }

    public UriListSource AdditionalUriSource
    {
      get => this._additionalUriSource;
      set => this.UpdateAssignment(ref this._additionalUriSource, value);
    }

    public string AdditionalUriSourceFile
    {
      get => this._additionalUriSourceFile;
      set => this.UpdateAssignment(ref this._additionalUriSourceFile, value);
    }

    public bool AlwaysRequestLatestVersion
    {
      get => this._alwaysRequestLatestVersion;
      set => this.UpdateAssignment(ref this._alwaysRequestLatestVersion, value);
    }

    public AuthenticationCredentialCollection AuthenticationCredentials
    {
      get => this._authenticationCredentials;
      set => this.UpdateObservableCollectionAssignment<AuthenticationCredentialCollection, AuthenticationCredential>(ref this._authenticationCredentials, value, nameof(AuthenticationCredentials));
    }

    public int BufferSize
    {
      get => this._bufferSize;
      set => this.UpdateAssignment(ref this._bufferSize, value);
    }

    public ObservableCollection<int> CancelationStatusCodes
    {
      get => this._cancelationStatusCodes;
      set => this.UpdateObservableCollectionAssignment<ObservableCollection<int>, int>(ref this._cancelationStatusCodes, value, nameof(CancelationStatusCodes));
    }

    public bool ClearLinkMapBeforeAnalyze
    {
      get => this._clearLinkMapBeforeAnalyze;
      set => this.UpdateAssignment(ref this._clearLinkMapBeforeAnalyze, value);
    }

    public ContentEncoding ContentEncoding
    {
      get => this._contentEncoding;
      set => this.UpdateAssignment(ref this._contentEncoding, value);
    }

    public string CookieJarInputFileName
    {
      get => this._cookieJarInputFileName;
      set => this.UpdateAssignment(ref this._cookieJarInputFileName, value);
    }

    public string CookieJarOutputFileName
    {
      get => this._cookieJarOutputFileName;
      set => this.UpdateAssignment(ref this._cookieJarOutputFileName, value);
    }

    public FilterCollection Cookies
    {
      get => this._cookies;
      set => this.UpdateAssignment(ref this._cookies, value);
    }

    public bool CrawlAboveRoot
    {
      get => this._crawlAboveRoot;
      set => this.UpdateAssignment(ref this._crawlAboveRoot, value);
    }

    [Category("Behavior")]
    [DefaultValue(typeof(CrawlMode), "Domain")]
    public CrawlMode CrawlMode
    {
      get => this._crawlMode;
      set => this.UpdateAssignment(ref this._crawlMode, value);
    }

    public bool CreateFolderForDomain
    {
      get => this._createFolderForDomain;
      set
      {
        // The domain sub-folder decision feeds GetBaseFolder, so its cached result is dropped only
        // when the flag actually changes.
        if (this.UpdateAssignment(ref this._createFolderForDomain, value))
        {
          this._baseFolder = null;
        }
      }
    }

    public CustomHeaderCollection CustomHeaders
    {
      get => this._customHeaders;
      set => this.UpdateObservableCollectionAssignment<CustomHeaderCollection, CustomHeader>(ref this._customHeaders, value, nameof(CustomHeaders));
    }

    public FilterCollection DefaultDocuments
    {
      get => this._defaultDocuments;
      set => this.UpdateObservableCollectionAssignment<FilterCollection, string>(ref this._defaultDocuments, value, nameof(DefaultDocuments));
    }

    public bool DisableUriRemapping
    {
      get => this._disableUriRemapping;
      set => this.UpdateAssignment(ref this._disableUriRemapping, value);
    }

    public bool DiscardSessionCookies
    {
      get => this._discardSessionCookies;
      set => this.UpdateAssignment(ref this._discardSessionCookies, value);
    }

    public FilterCollection DomainAliases
    {
      get => this._domainAliases;
      set => this.UpdateObservableCollectionAssignment<FilterCollection, string>(ref this._domainAliases, value, nameof(DomainAliases));
    }

    public bool DoNotAskForPasswords
    {
      get => this._doNotAskForPasswords;
      set => this.UpdateAssignment(ref this._doNotAskForPasswords, value);
    }

    [Browsable(false)]
    public TimeSpan Duration
    {
      get => this._duration;
      set => this.UpdateAssignment(ref this._duration, value);
    }

    [Category("")]
    [DefaultValue(EmbeddedBrowserMode.None)]
    public EmbeddedBrowserMode EmbeddedBrowserMode
    {
      get => this._embeddedBrowserMode;
      set => this.UpdateAssignment(ref this._embeddedBrowserMode, value);
    }

    public bool EmptySaveFolderBeforeCrawl
    {
      get => this._emptySaveFolderBeforeCrawl;
      set => this.UpdateAssignment(ref this._emptySaveFolderBeforeCrawl, value);
    }

    public bool EnforceLimitChecks
    {
      get => this._enforceLimitChecks;
      set => this.UpdateAssignment(ref this._enforceLimitChecks, value);
    }

    public FilterCollection ExcludedContentTypes
    {
      get => this._excludedContentTypes;
      set => this.UpdateObservableCollectionAssignment<FilterCollection, string>(ref this._excludedContentTypes, value, nameof(ExcludedContentTypes));
    }

    public bool ExtractDataUris
    {
      get => this._extractDataUris;
      set => this.UpdateAssignment(ref this._extractDataUris, value);
    }

    [Browsable(false)]
    public WebCrawlerFeatureSupport FeatureSupport
    {
      get => this._featureSupport;
      // The protected setter writes the field directly, so changing feature support raises no
      // notification and does not mark the project dirty.
      protected set => this._featureSupport = value;
    }

    public bool FlattenWebsiteDirectories
    {
      get => this._flattenWebsiteDirectories;
      set => this.UpdateAssignment(ref this._flattenWebsiteDirectories, value);
    }

    public FollowModes FollowRedirects
    {
      get => this._followRedirects;
      set => this.UpdateAssignment(ref this._followRedirects, value);
    }

    public ForceHttpsOption ForceHttps
    {
      get => this._forceHttps;
      set => this.UpdateAssignment(ref this._forceHttps, value);
    }

    public FilterCollection ForceHttpsDomains
    {
      get => this._forceHttpsDomains;
      set => this.UpdateObservableCollectionAssignment<FilterCollection, string>(ref this._forceHttpsDomains, value, nameof(ForceHttpsDomains));
    }

    public FormCollection Forms
    {
      get => this._forms;
      set => this.UpdateObservableCollectionAssignment<FormCollection, Form>(ref this._forms, value, nameof(Forms));
    }

    public bool HonorCanonicalUris
    {
      get => this._honorCanonicalUris;
      set => this.UpdateAssignment(ref this._honorCanonicalUris, value);
    }

    public FilterCollection HtmlCrawlExpressions
    {
      get => this._htmlCrawlExpressions;
      set => this.UpdateObservableCollectionAssignment<FilterCollection, string>(ref this._htmlCrawlExpressions, value, nameof(HtmlCrawlExpressions));
    }

    public bool IgnoreCase
    {
      get => this._ignoreCase;
      set
      {
        if (this.UpdateAssignment(ref this._ignoreCase, value))
        {
          // Keeps the link map's case handling in step with the project. The map is updated only
          // when the flag really changes.
          this._linkMap.IgnoreCase = value;
        }
      }
    }

    public bool IgnoreSslErrors
    {
      get => this._ignoreSslErrors;
      set => this.UpdateAssignment(ref this._ignoreSslErrors, value);
    }

    public bool IgnoreUnknownContentEncoding
    {
      get => this._ignoreUnknownContentEncoding;
      set => this.UpdateAssignment(ref this._ignoreUnknownContentEncoding, value);
    }

    public FilterCollection IncludedContentTypes
    {
      get => this._includedContentTypes;
      set => this.UpdateObservableCollectionAssignment<FilterCollection, string>(ref this._includedContentTypes, value, nameof(IncludedContentTypes));
    }

    public InclusionMode InclusionMode
    {
      get => this._inclusionMode;
      set => this.UpdateAssignment(ref this._inclusionMode, value);
    }

    [Browsable(false)]
    public bool IsDirty { get; set; }

    [Category("Behavior")]
    [DefaultValue(true)]
    public bool KeepAlive
    {
      get => this._keepAlive;
      set => this.UpdateAssignment(ref this._keepAlive, value);
    }

    [Category("Behavior")]
    [DefaultValue(true)]
    public bool KeepOriginalExtension
    {
      get => this._keepOriginalExtension;
      set => this.UpdateAssignment(ref this._keepOriginalExtension, value);
    }

    [Browsable(false)]
    public DateTime? LastCrawled
    {
      get => this._lastCrawled;
      set
      {
        // Nullable comparison: moving between null and a date, or between two different dates,
        // raises the notification and so marks the project dirty.
        if (this._lastCrawled != value)
        {
          this._lastCrawled = value;
          this.OnPropertyChanged($"{nameof(LastCrawled)}");
        }
      }
    }

    [Browsable(false)]
    public DateTime LastSaved
    {
      get => this._lastSaved;
      // Plain field write without notification, so recording a save time does not itself make the
      // project dirty again.
      set => this._lastSaved = value;
    }

    public LimitMode LimitMode
    {
      get => this._limitMode;
      set => this.UpdateAssignment(ref this._limitMode, value);
    }

    public LinkInfoCollection LinkMap
    {
      get => this._linkMap;
      set
      {
        // UpdateObservableItemAssignment returns false when the same instance is assigned again.
        // In that case the back-reference below is not rewritten.
        if (this.UpdateObservableItemAssignment(ref this._linkMap, value, nameof(LinkMap)))
        {
          if (value != null)
          {
            // Points the map back at this project, because a cloned or externally built map may
            // still refer to another one. A null map is accepted; its handlers are simply removed.
            value.Settings = this;
          }
        }
      }
    }

    [Category("Behavior")]
    [DefaultValue(typeof(MaxDepthBehavior), "Exclude")]
    public MaxDepthBehavior MaxDepthBehavior
    {
      get => this._maxDepthBehavior;
      set => this.UpdateAssignment(ref this._maxDepthBehavior, value);
    }

    public LimitInfo MaximumDistance
    {
      get => this._maximumDistance;
      set => this.UpdateAssignment(ref this._maximumDistance, value);
    }

    public bool MaximumDistanceAppliesToAll
    {
      get => this._maximumDistanceAppliesToAll;
      set => this.UpdateAssignment(ref this._maximumDistanceAppliesToAll, value);
    }

    public LimitInfo MaximumFiles
    {
      get => this._maximumFiles;
      set => this.UpdateAssignment(ref this._maximumFiles, value);
    }

    public LimitInfo MaximumFileSize
    {
      get => this._maximumFileSize;
      set => this.UpdateAssignment(ref this._maximumFileSize, value);
    }

    public int MaximumRedirectChainLinks
    {
      get => this._maximumRedirectChainLinks;
      set => this.UpdateAssignment(ref this._maximumRedirectChainLinks, value);
    }

    public LimitInfo MinimumFileSize
    {
      get => this._minimumFileSize;
      set => this.UpdateAssignment(ref this._minimumFileSize, value);
    }

    public OriginReportOption OriginReport
    {
      get => this._originReport;
      set => this.UpdateAssignment(ref this._originReport, value);
    }

    public PrefixMode PrefixMode
    {
      get => this._prefixMode;
      set => this.UpdateAssignment(ref this._prefixMode, value);
    }

    public ProxySettings Proxy
    {
      get => this._proxy;
      // Unlike the LimitInfo properties, a replacement proxy object is rebound, so edits inside
      // the new instance mark the project dirty.
      set => this.UpdateObservableItemAssignment(ref this._proxy, value, nameof(Proxy));
    }

    public FilterCollection RemapExclusions
    {
      get => this._remapExclusions;
      set => this.UpdateObservableCollectionAssignment<FilterCollection, string>(ref this._remapExclusions, value, nameof(RemapExclusions));
    }

    public RemapExtensionsMode RemapExtensions
    {
      get => this._remapExtensions;
      set => this.UpdateAssignment(ref this._remapExtensions, value);
    }

    public bool RemoveEmptyPathSegments
    {
      get => this._removeEmptyPathSegments;
      set => this.UpdateAssignment(ref this._removeEmptyPathSegments, value);
    }

    public bool RemoveFragments
    {
      get => this._removeFragments;
      set => this.UpdateAssignment(ref this._removeFragments, value);
    }

    public int RequestsPerMinuteLimit
    {
      get => this._requestsPerMinuteLimit;
      set => this.UpdateAssignment(ref this._requestsPerMinuteLimit, value);
    }

    public int RequestsPerSecondLimit
    {
      get => this._requestsPerSecondLimit;
      set => this.UpdateAssignment(ref this._requestsPerSecondLimit, value);
    }

    public int RequestTimeout
    {
      get => this._requestTimeout;
      set => this.UpdateAssignment(ref this._requestTimeout, value);
    }

    public RuleCollection Rules
    {
      get => this._rules;
      set => this.UpdateObservableCollectionAssignment<RuleCollection, Rule>(ref this._rules, value, nameof(Rules));
    }

    public string SaveFolder
    {
      get => this._saveFolder;
      set
      {
        // A new save folder changes GetBaseFolder's answer, so the cache is cleared only on a real
        // change.
        if (this.UpdateAssignment(ref this._saveFolder, value))
        {
          this._baseFolder = null;
        }
      }
    }

    public bool SaveHeaders
    {
      get => this._saveHeaders;
      set => this.UpdateAssignment(ref this._saveHeaders, value);
    }

    public bool SaveLinkMap
    {
      get => this._saveLinkMap;
      set => this.UpdateAssignment(ref this._saveLinkMap, value);
    }

    public LimitInfo ScanDepth
    {
      get => this._scanDepth;
      set => this.UpdateAssignment(ref this._scanDepth, value);
    }

    public int ScanIndex
    {
      get => this._scanIndex;
      set => this.UpdateAssignment(ref this._scanIndex, value);
    }

    [Category("Behavior")]
    [DefaultValue(typeof(HttpSecurityProtocol), "None")]
    public HttpSecurityProtocol SecurityProtocol
    {
      get => this._securityProtocol;
      set => this.UpdateAssignment(ref this._securityProtocol, value);
    }

    public bool ShowExcludedItems
    {
      get => this._showExcludedItems;
      set => this.UpdateAssignment(ref this._showExcludedItems, value);
    }

    public bool StripQueryString
    {
      get => this._stripQueryString;
      set => this.UpdateAssignment(ref this._stripQueryString, value);
    }

    public bool UpdateLocalTimestamps
    {
      get => this._updateLocalTimestamps;
      set => this.UpdateAssignment(ref this._updateLocalTimestamps, value);
    }

    public string Uri
    {
      get => this._uri;
      set
      {
        // Normalises the input before comparison. An empty string becomes null, so empty and null
        // are stored alike. A value with a dot, such as example.com, passes through
        // UriHelpers.EnsureHttp. A dotless value such as localhost is stored as given.
        if (value != null)
        {
          if (value.Length != 0)
          {
            if (value.Contains('.'))
            {
              value = UriHelpers.EnsureHttp(value);
            }
          }
          else
          {
            value = null;
          }
        }

        // Everything below depends on the root uri: the base folder may include its host, the base
        // uri is built from it, and link map entries hold relationships to it. All of them are
        // discarded only on an actual change.
        if (this.UpdateAssignment(ref this._uri, value))
        {
          this._baseFolder = null;
          // Written to the field directly, so this reset raises no separate UriValidated
          // notification.
          this._uriValidated = false;
          this._baseUri = null;
          if (this.LinkMap != null)
          {
            this.LinkMap.Clear();
          }
        }
      }
    }

    public UriStringTransformCollection UriTransforms
    {
      get => this._uriTransforms;
      set => this.UpdateObservableCollectionAssignment<UriStringTransformCollection, StringTransform>(ref this._uriTransforms, value, nameof(UriTransforms));
    }

    public bool UriValidated
    {
      get => this._uriValidated;
      set => this.UpdateAssignment(ref this._uriValidated, value);
    }

    public bool UseAlternateDirectoryCharacter
    {
      get => this._useAlternateDirectoryCharacter;
      set => this.UpdateAssignment(ref this._useAlternateDirectoryCharacter, value);
    }

    public bool UseDefaultUserAgent
    {
      get => this._useDefaultUserAgent;
      set => this.UpdateAssignment(ref this._useDefaultUserAgent, value);
    }

    public bool UseExternalLogin
    {
      get => this._useExternalLogin;
      set => this.UpdateAssignment(ref this._useExternalLogin, value);
    }

    public bool UseHeaderChecking
    {
      get => this._useHeaderChecking;
      set => this.UpdateAssignment(ref this._useHeaderChecking, value);
    }

    [Category("Behavior")]
    [DefaultValue(false)]
    public bool UseQueryStringInLocalFileName
    {
      get => this._useQueryStringInLocalFileName;
      set => this.UpdateAssignment(ref this._useQueryStringInLocalFileName, value);
    }

    public string UserAgent
    {
      get => this._userAgent;
      set => this.UpdateAssignment(ref this._userAgent, value);
    }

    public DataCollection UserData
    {
      get => this._userData;
      // Plain assignment; the DataCollection is neither bound nor reported as a change.
      set => this._userData = value;
    }

    public bool UseRecycleBin
    {
      get => this._useRecycleBin;
      set => this.UpdateAssignment(ref this._useRecycleBin, value);
    }

    [Browsable(false)]
    public int Version
    {
      get => this._version;
      // Plain field; Clone copies it whatever flags are given.
      set => this._version = value;
    }

    #endregion

    #region Public Static Fields

    /// <summary>
    /// File names a crawler can treat as directory defaults. Entries differing only in capital
    /// letters are listed separately. The array reference is read-only, but its elements can still
    /// be replaced.
    /// </summary>
    public static readonly string[] CommonDefaultDocuments = new[]
    {
      "index.html",
      "default.html",
      "index.htm",
      "default.htm",
      "index.aspx",
      "Index.aspx",
      "default.aspx",
      "Default.aspx",
      "index.php",
      "Index.php",
      "default.php",
      "Default.php"
    };

    #endregion

    #region Public Methods

    public void ApplyCustomSettings(Dictionary<string, Dictionary<string, object>> customSettingsData)
    {
      // Dropping the loaded objects makes the next GetCustomSetting call rebuild each object from
      // the new raw data. Objects already handed out stay subscribed to this project.
      this._loadedCustomSettings = null;
      this._customSettingsData = customSettingsData;
    }

    /// <summary>Creates a deep clone of the project.</summary>
    /// <returns>A clone of this project.</returns>
    public WebCrawlerProject Clone()
    {
      // All flags are set, so project settings, forms, rules and the link map are all copied.
      return this.Clone(WebCrawlerProjectCloneFlags.All);
    }

    /// <summary>Creates a deep clone of the project.</summary>
    /// <returns>A clone of this project.</returns>
    public virtual WebCrawlerProject Clone(WebCrawlerProjectCloneFlags flags)
    {
      WebCrawlerProject clone;

      // Activator.CreateInstance keeps the runtime type of a derived project, which needs a public
      // parameterless constructor. It starts from that constructor's defaults for anything the
      // flags leave out.
      clone = (WebCrawlerProject)Activator.CreateInstance(this.GetType());

      // While the lock is held, IsUpdatingLocked stops OnPropertyChanged from setting IsDirty, so
      // the many setter calls below do not leave the clone dirty.
      using (IDeferredObservable updateLock = clone.LockUpdates())
      {
        // The version is copied even when no flag is given, so every clone keeps it.
        clone.Version = this._version;
        // Flags are tested bitwise, so any combination of Project, Forms, Rules and Links can be
        // copied.
        if ((flags & WebCrawlerProjectCloneFlags.Project) != 0)
        {
          clone.AcceptContentTypes = this._acceptContentTypes;
          clone.AcceptLanguage = this._acceptLanguage;
          // Collections are cloned, not shared, and assigned through the property. The clone's
          // handlers then bind to its own copies. A null source collection stays null.
          clone.AdditionalHosts = this._additionalHosts?.Clone();
          clone.ForceHttpsDomains = this._forceHttpsDomains?.Clone();
          clone.AdditionalRootUris = this._additionalRootUris?.Clone();
          clone.AlwaysRequestLatestVersion = this._alwaysRequestLatestVersion;
          clone.AuthenticationCredentials = this._authenticationCredentials?.Clone();
          clone.BufferSize = this._bufferSize;
          clone.CancelationStatusCodes = new ObservableCollection<int>(this._cancelationStatusCodes);
          clone.ClearLinkMapBeforeAnalyze = this._clearLinkMapBeforeAnalyze;
          clone.ContentEncoding = this._contentEncoding;
          clone.Cookies = this._cookies?.Clone();
          clone.CrawlAboveRoot = this._crawlAboveRoot;
          clone.CrawlMode = this._crawlMode;
          clone.CreateFolderForDomain = this._createFolderForDomain;
          clone.CustomHeaders = this._customHeaders?.Clone();
          clone.DefaultDocuments = this._defaultDocuments?.Clone();
          clone.DisableUriRemapping = this._disableUriRemapping;
          clone.DomainAliases = this._domainAliases?.Clone();
          clone.DoNotAskForPasswords = this._doNotAskForPasswords;
          clone.Duration = this._duration;
          clone.EmptySaveFolderBeforeCrawl = this._emptySaveFolderBeforeCrawl;
          clone.EnforceLimitChecks = this._enforceLimitChecks;
          clone.ExcludedContentTypes = this._excludedContentTypes?.Clone();
          clone.ExtractDataUris = this._extractDataUris;
          // Allowed from inside the class even though the setter is protected; no notification is
          // raised.
          clone.FeatureSupport = this._featureSupport;
          clone.FlattenWebsiteDirectories = this._flattenWebsiteDirectories;
          clone.FollowRedirects = this._followRedirects;
          clone.HonorCanonicalUris = this._honorCanonicalUris;
          clone.HtmlCrawlExpressions = this._htmlCrawlExpressions?.Clone();
          clone.IgnoreSslErrors = this._ignoreSslErrors;
          clone.IncludedContentTypes = this._includedContentTypes?.Clone();
          clone.InclusionMode = this._inclusionMode;
          clone.KeepAlive = this._keepAlive;
          clone.KeepOriginalExtension = this._keepOriginalExtension;
          clone.LastCrawled = this._lastCrawled;
          clone.LastSaved = this._lastSaved;
          clone.LimitMode = this._limitMode;
          clone.MaxDepthBehavior = this._maxDepthBehavior;
          clone.MaximumDistance = this._maximumDistance?.Clone();
          clone.MaximumFiles = this._maximumFiles?.Clone();
          clone.MaximumFileSize = this._maximumFileSize?.Clone();
          clone.MaximumRedirectChainLinks = this._maximumRedirectChainLinks;
          clone.MinimumFileSize = this._minimumFileSize?.Clone();
          clone.OriginReport = this._originReport;
          clone.PrefixMode = this._prefixMode;
          clone.Proxy = this._proxy?.Clone();
          clone.RemapExclusions = this._remapExclusions;
          clone.RemapExtensions = this._remapExtensions;
          clone.RemoveFragments = this._removeFragments;
          clone.RequestsPerMinuteLimit = this._requestsPerMinuteLimit;
          clone.RequestsPerSecondLimit = this._requestsPerSecondLimit;
          clone.SaveFolder = this._saveFolder;
          clone.SaveHeaders = this._saveHeaders;
          clone.SaveLinkMap = this._saveLinkMap;
          clone.ScanDepth = this._scanDepth?.Clone();
          clone.ScanIndex = this._scanIndex;
          clone.SecurityProtocol = this._securityProtocol;
          clone.ShowExcludedItems = this._showExcludedItems;
          clone.StripQueryString = this._stripQueryString;
          clone.UpdateLocalTimestamps = this._updateLocalTimestamps;
          // Setting Uri clears the clone's link map and resets UriValidated. This is why
          // UriValidated is copied further down and LinkMap is assigned only afterwards; reversing
          // the order would lose both.
          clone.Uri = this._uri;
          clone.UriTransforms = this._uriTransforms?.Clone();
          clone.UseAlternateDirectoryCharacter = this._useAlternateDirectoryCharacter;
          clone.EmbeddedBrowserMode = this._embeddedBrowserMode;
          clone.UseDefaultUserAgent = this._useDefaultUserAgent;
          clone.UseExternalLogin = this._useExternalLogin;
          clone.UseHeaderChecking = this._useHeaderChecking;
          clone.UseQueryStringInLocalFileName = this._useQueryStringInLocalFileName;
          clone.UserAgent = this._userAgent;
          clone.UseRecycleBin = this._useRecycleBin;
          // Must follow the Uri assignment, whose setter resets this flag to false.
          clone.UriValidated = this._uriValidated;
          clone.AdditionalUriSource = this._additionalUriSource;
          clone.AdditionalUriSourceFile = this._additionalUriSourceFile;
          clone.UserData = this._userData?.Clone();
          clone.RemoveEmptyPathSegments = this._removeEmptyPathSegments;
          clone.ForceHttps = this._forceHttps;
          // Propagates into whichever link map the clone holds at this point. A map cloned under
          // the Links flag replaces it later.
          clone.IgnoreCase = this._ignoreCase;
          clone.CookieJarInputFileName = this._cookieJarInputFileName;
          clone.CookieJarOutputFileName = this._cookieJarOutputFileName;
          clone.DiscardSessionCookies = this._discardSessionCookies;
          clone.IgnoreUnknownContentEncoding = this._ignoreUnknownContentEncoding;
          clone.MaximumDistanceAppliesToAll = this._maximumDistanceAppliesToAll;
          clone.RequestTimeout = this._requestTimeout;
        }

        if ((flags & WebCrawlerProjectCloneFlags.Forms) != 0)
        {
          // Forms, rules and links are copied only when their own flag is set. Otherwise the clone
          // keeps the empty collections from its constructor.
          clone.Forms = this._forms?.Clone();
        }

        if ((flags & WebCrawlerProjectCloneFlags.Rules) != 0)
        {
          clone.Rules = this._rules?.Clone();
        }

        if ((flags & WebCrawlerProjectCloneFlags.Links) != 0)
        {
          // Assigned last, after the Uri setter has already cleared the constructor's map. The
          // LinkMap setter also points the cloned map's Settings at the clone.
          clone.LinkMap = this._linkMap?.Clone();
        }

        // Marks the lock as having no pending update just before disposal, so the clone comes back
        // with IsDirty still false.
        updateLock.IsUpdatePending = false;
      }

      return clone;
    }

    /// <summary>Gets the base folder for storing saved content.</summary>
    /// <returns>The folder specified by the <see cref="SaveFolder" /> property, with an optional sub-folder is project was created from a URI.</returns>
    public virtual string GetBaseFolder()
    {
      // Computed once and cached. A null or empty cache, as after SaveFolder,
      // CreateFolderForDomain or Uri changes, triggers recomputation.
      if (string.IsNullOrEmpty(this._baseFolder))
      {
        if (!string.IsNullOrEmpty(this._saveFolder))
        {
          if (this._createFolderForDomain)
          {
            // When domain folders are enabled and the root is valid, the root's host becomes a
            // sub-folder. A save folder of C:\Sites and a root host of example.com give
            // C:\Sites\example.com. With an invalid root the save folder is used on its own.
            this._baseFolder = UriHelpers.IsValidUri(this._uri) ? Path.Combine(this._saveFolder, UriHelpers.CreateUri(this._uri).Host) : this._saveFolder;
          }
          else
          {
            this._baseFolder = this._saveFolder;
          }

          // A single trailing directory separator is appended so callers can concatenate relative
          // paths directly. An empty save folder leaves the cache null, and the value is then worked
          // out again on every call.
          if (this._baseFolder.Length > 0 && !this._baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
          {
            this._baseFolder += Path.DirectorySeparatorChar;
          }
        }
      }

      // Returns null while no save folder is set.
      return this._baseFolder;
    }

    /// <summary>Gets the root uri for the project.</summary>
    /// <returns>The root uri for the project.</returns>
    public virtual Uri GetBaseUri()
    {
      if (this._baseUri == null && UriHelpers.IsValidUri(this._uri))
      {
        DefaultPortlessUriBuilder builder;

        builder = new DefaultPortlessUriBuilder(this.GetUri());

        builder.Fragment = string.Empty;
        builder.Query = string.Empty;
        builder.Path = string.Empty;

        this._baseUri = UriHelpers.CreateUri(builder);
      }

      if (this._baseUri == null)
      {
        // Fallback for roots that fail UriHelpers.IsValidUri: the plain parse result is cached
        // instead, and it may be null. A null result is retried on every call.
        this._baseUri = this.GetUri();
      }

      return this._baseUri;
    }

    public T GetCustomSetting<T>(string name)
      where T: class
    {
      // Because T is a reference type, the fallback is null, and that null is cached like any
      // other value.
      return this.GetCustomSetting(name, () => default(T));
    }

    public T GetCustomSetting<T>(string name, Func<T> defaultValueCreator)
      where T: class
    {
      object existing;

      if (this._loadedCustomSettings == null)
      {
        this._loadedCustomSettings = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
      }

      // Once a name is loaded, later calls return the same instance, and defaultValueCreator is
      // not called again.
      if (!this._loadedCustomSettings.TryGetValue(name, out existing))
      {
        if (this._customSettingsData != null)
        {
          Dictionary<string, object> settings;

          if (this._customSettingsData.TryGetValue(name, out settings))
          {
            // The raw entry is removed as soon as it is turned into an object. Together, the two
            // dictionaries from GetCustomSettingsData then still describe each setting exactly
            // once.
            this._customSettingsData.Remove(name);
            existing = DictionaryObjectMapper.CreateObject(settings);
          }
          else
          {
            existing = defaultValueCreator();
          }

          // Subscribes to the object's changes, if it raises them, so editing a custom setting
          // marks the project dirty.
          this.BindChangEvents(existing);
        }
        else
        {
          existing = defaultValueCreator();
          this.BindChangEvents(existing);
        }

        // Names already present in the cache never reach this line, so Add cannot meet a duplicate
        // key. Names differing only in case share one entry.
        this._loadedCustomSettings.Add(name, existing);
      }

      // A null value casts cleanly. An object of another type throws InvalidCastException here on
      // every call, because the entry is already cached.
      return (T)existing;
    }

    public void GetCustomSettingsData(out Dictionary<string, Dictionary<string, object>> customSettings, out Dictionary<string, object> loaded)
    {
      // Both dictionaries are returned by reference. Changes made by the caller affect this
      // project's state directly.
      customSettings = this._customSettingsData;
      loaded = this._loadedCustomSettings;
    }

    public IEnumerable<Uri> GetInitialUriList()
    {
      // The method is a lazy iterator: nothing runs, and the file is not read, until enumeration.
      // Each new enumeration parses the file again.
      if (this.GetUri() != null)
      {
        yield return this.GetUri();
      }

      // Source flags can be combined. The root comes first, then the collection entries, then the
      // file entries. Duplicates across sources are not removed.
      if ((this._additionalUriSource & UriListSource.Collection) == UriListSource.Collection)
      {
        for (int i = 0; i < this._additionalRootUris.Count; i++)
        {
          yield return this._additionalRootUris[i];
        }
      }

      if ((this._additionalUriSource & UriListSource.File) == UriListSource.File && !string.IsNullOrEmpty(this._additionalUriSourceFile))
      {
        UriListParser parser;

        parser = new UriListParser();
        // The list file is read only when the File flag is set and a file name is present.
        parser.Parse(this._additionalUriSourceFile);

        for (int i = 0; i < parser.Items.Count; i++)
        {
          yield return parser.Items[i];
        }
      }
    }

    public string GetRelativeUri(Uri uri)
    {
      return this.GetRelativeUri(UriHelpers.ToRawString(uri));
    }

    public string GetRelativeUri(string uri)
    {
      string baseUri;

      baseUri = UriHelpers.ToRawString(UriHelpers.RemoveDocument(this.GetBaseUri()));

      return uri.StartsWith(baseUri)
        ? uri.Substring(baseUri.Length)
        : uri;
    }

    /// <summary>Gets the root uri as an <see cref="Uri" /> instance.</summary>
    /// <returns>The root uri as an <see cref="Uri" /> instance, or <c>null</c> if it is not a valid absolute uri.</returns>
    public Uri GetUri()
    {
      Uri result;

      if (!string.IsNullOrEmpty(this._uri))
      {
        // TryCreate leaves result null when the text is not an absolute uri. The string is parsed
        // again on every call, with no caching.
        System.Uri.TryCreate(this._uri, UriKind.Absolute, out result);
      }
      else
      {
        result = null;
      }

      return result;
    }

    public bool IsAdditionalHost(Uri uri)
    {
      return this.IsAdditionalHost(uri, DefaultExpressionService.Default);
    }

    public bool IsAdditionalHost(string host)
    {
      return this.IsAdditionalHost(host, DefaultExpressionService.Default);
    }

    public bool IsAdditionalHost(Uri uri, IExpressionService expressionService)
    {
      return this.IsAdditionalHost(uri.Host, expressionService);
    }

    public bool IsAdditionalHost(string host, IExpressionService expressionService)
    {
      bool isAdditionalHost;

      // A cached host answers immediately. Otherwise the patterns are tried in order, and an empty
      // host list yields false. For example, with three patterns where the second matches, the
      // loop stops after checking the second.
      if (!this._additionalHostCache.TryGetValue(host, out isAdditionalHost) && this._additionalHosts.Count > 0)
      {
        int count;
        int counter;

        count = this._additionalHosts.Count;
        counter = 0;

        while (!isAdditionalHost && counter < count)
        {
          // Pattern syntax and matching belong to the expression service passed in, which defaults
          // to DefaultExpressionService.Default.
          if (expressionService.Match(this._additionalHosts[counter], host) == MatchResult.Match)
          {
            isAdditionalHost = true;
          }

          counter++;
        }
      }

      return isAdditionalHost;
    }

    public bool IsContentTypeExcluded(Uri uri, string contentType)
    {
      bool excluded;

      // A content type counts as excluded when an Exclude rule matches it or the inclusion mode
      // rejects it.
      excluded = this._rules.IsMatchForContentType(contentType, RuleOption.Exclude) || this.IsContentTypeExcluded(contentType);

      // A DisableLinks rule matching either the content type or the uri cancels the exclusion.
      return excluded && !this._rules.IsMatchForContentType(contentType, RuleOption.DisableLinks) && !this._rules.IsMatchFor(uri, RuleOption.DisableLinks);
    }

    public bool IsContentTypeExcluded(string contentType)
    {
      // Only the two filtering modes can exclude. Under InclusionMode.All, the constructor
      // default, this returns false for every content type.
      return (this._inclusionMode == InclusionMode.ExcludingOnly && this._excludedContentTypes.IsMatch(contentType)) || (this._inclusionMode == InclusionMode.OnlyIncluding && !this._includedContentTypes.IsMatch(contentType));
    }

    public bool IsDownloadableHost(Uri uri)
    {
      LinkInfo info;
      string host;
      bool downloadable;
      HostRelationship relationship;

      // The relationship stored in the link map is preferred. Uris not yet mapped get one computed
      // against the root uri.
      info = this._linkMap.TryGetValue(uri, out LinkInfo e) ? e : null;
      relationship = info != null ? info.Relationship : UriHelpers.RelationshipTo(uri, this.GetUri());
      host = uri.Host;

      // Passes allowAllResources as true, so the LinkedResources flag alone makes any host
      // downloadable.
      downloadable = this.IsDownloadableHost(host, relationship, true);

      return downloadable;
    }

    public bool IsDownloadableHost(LinkInfo entry)
    {
      return this.IsDownloadableHost(entry.Uri.Host, entry.Relationship, true);
    }

    // Specifically to handle resources, because images might be hotlinked from external sources but we want to save them anyway
    public bool IsDownloadableHost(LinkInfo entry, bool allowAllResources)
    {
      return this.IsDownloadableHost(entry.Uri.Host, entry.Relationship, allowAllResources);
    }

    public virtual bool IsExternalUri(Uri uri)
    {
      // A uri counts as external only when it is valid and its host fails the download check.
      // Under the default crawl mode no valid uri is external.
      return UriHelpers.IsValid(uri) && !this.IsDownloadableHost(uri);
    }

    public void RaisePropertyChanged(PropertyChangedEventArgs args)
    {
      // Goes through the override below, so raising a change from outside also marks the project
      // dirty.
      this.OnPropertyChanged(args);
    }

    #endregion

    #region Explicit Interface Methods

    object ICloneable.Clone()
    {
      // The interface version always makes a full clone with all flags.
      return this.Clone();
    }

    #endregion

    #region Protected Methods

    /// <summary>
    ///   Binds the specified settings to the current instance, sharing property change events.
    /// </summary>
    /// <param name="settings">The settings.</param>
    protected void BindChangEvents(object settings)
    {
      // Objects that do not raise change notifications are accepted but never observed. The method
      // does not remove any earlier subscription.
      if (settings is INotifyPropertyChanged obj)
      {
        obj.PropertyChanged += this.OnCustomSettingsPropertyChanged;
      }
    }

    /// <summary>Helper method to bind to Observable collections in a strongly typed manner.</summary>
    /// <typeparam name="TContainer">The type of the container to bind.</typeparam>
    /// <typeparam name="TItem">The type of the item in the observable collection.</typeparam>
    /// <param name="value">A variable to receive the container.</param>
    /// <param name="newValue">The new container.</param>
    protected void BindCollection<TContainer, TItem>(ref TContainer value, TContainer newValue)
      where TContainer: ObservableCollection<TItem>
    {
      // Handlers are taken off the old collection first, so a replaced collection can no longer
      // mark this project dirty or raise its property name.
      if (value != null)
      {
        ((ObservableCollection<TItem>)value).CollectionChanged -= this.OnCollectionChanged<TItem>;
        ((ObservableCollection<TItem>)value).PropertyChanged -= this.OnCollectionPropertyChanged;
      }

      // Stores through the ref parameter, which is the calling property's backing field.
      value = newValue;

      if (value != null)
      {
        ((ObservableCollection<TItem>)value).CollectionChanged += this.OnCollectionChanged<TItem>;
        ((ObservableCollection<TItem>)value).PropertyChanged += this.OnCollectionPropertyChanged;
      }
    }

    /// <summary>Helper method to bind to Observable objects in a strongly typed manner.</summary>
    /// <typeparam name="T">The type of the container.</typeparam>
    /// <param name="value">A variable to receive the container.</param>
    /// <param name="newValue">The new container.</param>
    protected void BindItem<T>(ref T value, T newValue)
      where T: INotifyPropertyChanged
    {
      // Same rebinding as BindCollection, but for a single object. Its PropertyChanged arguments
      // are forwarded unchanged, not renamed.
      if (value != null)
      {
        value.PropertyChanged -= this.OnCustomSettingsPropertyChanged;
      }

      value = newValue;

      if (value != null)
      {
        value.PropertyChanged += this.OnCustomSettingsPropertyChanged;
      }
    }

    /// <summary>Provides observers with property-change notification.</summary>
    /// <param name="e">Encapsulates the data required for property changing events.</param>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      // IsDirty is only ever set here, never cleared. Notifications raised while updates are
      // locked, as in Clone, leave it unchanged.
      if (!this.IsDirty && !this.IsUpdatingLocked)
      {
        this.IsDirty = true;
      }

      // Both assigning a new AdditionalHosts collection and editing the current one arrive here
      // under that name, as does a Uri change. The cache is cleared only when the host list is
      // non-empty.
      if ((string.Equals(e.PropertyName, nameof(AdditionalHosts), StringComparison.OrdinalIgnoreCase) || string.Equals(e.PropertyName, nameof(Uri), StringComparison.OrdinalIgnoreCase)) && this._additionalHosts.Count > 0)
      {
        this._additionalHostCache.Clear();
      }

      base.OnPropertyChanged(e);
    }

    /// <summary>Helper method to assign a new observable collection value.</summary>
    /// <typeparam name="TContainer">The type of the container.</typeparam>
    /// <typeparam name="TItem">The type of the item in the observable collection.</typeparam>
    /// <param name="value">A variable to receive the container.</param>
    /// <param name="newValue">The new value for the container.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns><c>true</c> if the property value changed; otherwise, <c>false</c>.</returns>
    /// <remarks>This method will not trigger a property changed event if the property has not been changed.</remarks>
    protected bool UpdateObservableCollectionAssignment<TContainer, TItem>(ref TContainer value, TContainer newValue,
                                                                           string propertyName)
      where TContainer: ObservableCollection<TItem>
    {
      // Assigning the instance already held does nothing and raises no events.
      if (value == newValue)
      {
        return false;
      }

      // Changing is raised before the rebind and Changed after it, so Changing listeners still see
      // the old collection.
      OnPropertyChanging(new PropertyChangingEventArgs(propertyName));

      BindCollection<TContainer, TItem>(ref value, newValue);

      OnPropertyChanged(propertyName);

      return true;
    }

    /// <summary>Helper method to assign a new observable value.</summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="value">A variable to receive the value.</param>
    /// <param name="newValue">The new value for the field.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns><c>true</c> if the property value changed; otherwise, <c>false</c>.</returns>
    /// <remarks>This method will not trigger a property changed event if the property has not been changed.</remarks>
    protected bool UpdateObservableItemAssignment<T>(ref T value, T newValue, string propertyName)
      where T: INotifyPropertyChanged
    {
      // The object casts make this a reference comparison, so the same instance is ignored even
      // when T defines its own equality.
      if ((object)value == (object)newValue)
      {
        return false;
      }

      OnPropertyChanging(new PropertyChangingEventArgs(propertyName));

      BindItem(ref value, newValue);

      OnPropertyChanged(propertyName);

      return true;
    }

    #endregion

    #region Collection Support Methods

    /// <summary>
    /// The event details are ignored. Any add, remove or reset is reported as a change of the
    /// owning property.
    /// </summary>
    private void OnCollectionChanged<T>(object sender, ObservableCollectionChangedEventArgs<T> e)
    {
      // assume the collection has changed
      string name;

      name = this.GetPropertyName(sender);

      this.OnPropertyChanged(name);
    }

    private void OnCollectionPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // assume the collection has changed
      string name;

      name = this.GetPropertyName(sender);

      this.OnPropertyChanged(name);
    }

    /// <summary>
    /// Matches the sender by reference against the current collection fields. A collection replaced
    /// since binding is no longer in the list, though the handlers are removed from it when it is
    /// replaced.
    /// </summary>
    private string GetPropertyName(object sender)
    {
      string name;

      if (sender == this._cookies)
      {
        name = nameof(Cookies);
      }
      else if (sender == this._excludedContentTypes)
      {
        name = nameof(ExcludedContentTypes);
      }
      else if (sender == this._includedContentTypes)
      {
        name = nameof(IncludedContentTypes);
      }
      else if (sender == this._additionalHosts)
      {
        name = nameof(AdditionalHosts);
      }
      else if (sender == this._forceHttpsDomains)
      {
        name = nameof(ForceHttpsDomains);
      }
      else if (sender == this._domainAliases)
      {
        name = nameof(DomainAliases);
      }
      else if (sender == this._defaultDocuments)
      {
        name = nameof(DefaultDocuments);
      }
      else if (sender == this._htmlCrawlExpressions)
      {
        name = nameof(HtmlCrawlExpressions);
      }
      else if (sender == this._remapExclusions)
      {
        name = nameof(RemapExclusions);
      }
      else if (sender == this._authenticationCredentials)
      {
        name = nameof(AuthenticationCredentials);
      }
      else if (sender == this._additionalRootUris)
      {
        name = nameof(AdditionalRootUris);
      }
      else if (sender == this._cancelationStatusCodes)
      {
        name = nameof(CancelationStatusCodes);
      }
      else if (sender == this._uriTransforms)
      {
        name = nameof(UriTransforms);
      }
      else if (sender == this._forms)
      {
        name = nameof(Forms);
      }
      else if (sender == this._customHeaders)
      {
        name = nameof(CustomHeaders);
      }
      else if (sender == this._rules)
      {
        name = nameof(Rules);
      }
      else
      {
        // reset
        name = string.Empty;
      }

      // The empty name for an unknown sender follows the PropertyChangedEventArgs convention that
      // an empty name means every property may have changed.
      return name;
    }

    #endregion

    #region Implementation

    /// <summary>
    ///   Determines whether the specified host is a downloadable host.
    /// </summary>
    /// <param name="host">The host to test.</param>
    /// <param name="relationship">The relationship.</param>
    /// <param name="allowAllResources">if set to <c>true</c> all resources are allowed to be downloaded.</param>
    /// <returns><c>true</c> if the specified host is downloadable host; otherwise, <c>false</c>.</returns>
    private bool IsDownloadableHost(string host, HostRelationship relationship, bool allowAllResources)
    {
      bool downloadable;

      // Example trace: with CrawlMode set to Domain only, allowAllResources false, a Child
      // relationship and no matching additional host, every test fails and the result stays false.
      // Adding the SubDomains flag makes the same call return true.
      downloadable = false;

      // Only an exact All value takes the shortcut at the end that downloads every host.
      if (this._crawlMode != CrawlMode.All)
      {
        // With allowAllResources true, the LinkedResources flag alone makes any host downloadable,
        // whatever its relationship.
        if (allowAllResources)
        {
          if ((this._crawlMode & CrawlMode.LinkedResources) != 0)
          {
            downloadable = true;
          }
        }

        if (!downloadable && this._crawlMode != CrawlMode.None)
        {
          if (relationship == HostRelationship.Same)
          {
            // same, so test
            downloadable = ((this._crawlMode & CrawlMode.Domain) == CrawlMode.Domain || this.IsAdditionalHost(host));
          }
          else if (relationship == HostRelationship.Child)
          {
            // child, so test
            downloadable = ((this._crawlMode & CrawlMode.SubDomains) == CrawlMode.SubDomains || this.IsAdditionalHost(host));
          }
          else if (relationship == HostRelationship.Sibling)
          {
            // Each relationship has its own CrawlMode flag. AdditionalHosts patterns can admit a
            // host even when that flag is missing.
            downloadable = ((this._crawlMode & CrawlMode.SiblingDomains) == CrawlMode.SiblingDomains || this.IsAdditionalHost(host));
          }
          else if (relationship == HostRelationship.Parent)
          {
            downloadable = (this._crawlMode & CrawlMode.ParentDomain) == CrawlMode.ParentDomain || this.IsAdditionalHost(host);
          }
          else
          {
            // Any other relationship, such as an unrelated host, is downloadable only through the
            // AdditionalHosts patterns.
            downloadable = this.IsAdditionalHost(host);
          }
        }
      }
      else
      {
        downloadable = true;
      }

      return downloadable;
    }

    private void OnCustomSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The nested object's own arguments are passed on unchanged. Listeners see its property
      // name, and a name equal to Uri or AdditionalHosts also clears the host cache.
      this.OnPropertyChanged(e);
    }

    #endregion
  }
}
