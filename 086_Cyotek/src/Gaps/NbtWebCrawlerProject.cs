/*
 * Tag names the project reader matches when loading a file, kept as one flat list rather than the
 * writer's nested groups. Most values repeat strings from TagNames as separate literals, so a
 * renamed tag has to be changed in both places. OldTempIdsTag is the only one that refers to a
 * TagNames constant directly. Field names often differ from their values, and only the value has
 * to match the file. PropertyBagTag and VersionTag are static readonly fields filled from
 * ResourceStrings.LookupString when the type initializes, so, unlike the rest, they cannot be used
 * as switch case labels or attribute arguments.
 */
namespace Cyotek.Web.Crawler.Serialization
{
  /// <summary>
  /// Tag names the project reader looks for: the writer's TagNames, plus the names of older formats. The
  /// version and its metadata compound come from the same hidden lookup that the writer's metadata uses.
  /// </summary>
  internal static class NbtWebCrawlerProject
  {
    public const string AcceptContentTypesTag = "AcceptContentTypes";

    public const string AcceptLanguageTag = "AcceptLanguage";

    public const string AdditionalHostsTag = "AdditionalHosts";

    public const string AdditionalRootTag = "AdditionalRootUris";

    public const string AdditionalUriSourceFileTag = "AdditionalUriSourceFile";

    public const string AdditionalUriSourceTag = "AdditionalUriSource";

    /// <summary>
    /// AllowDangerousUri, AllowSpoofing and AppendQueryStringMd5 match no TagNames string, so the
    /// writer's names never produce them and the reader finds them only in files that already
    /// contain them.
    /// </summary>
    public const string AllowDangerousUriTag = "AllowDangerousUri";

    public const string AllowSpoofingTag = "AllowSpoofing";

    public const string AlwaysRequestLatestVersionTag = "AlwaysRequestLatestVersion";

    public const string AppendQueryStringMd5Tag = "AppendQueryStringMd5";

    public const string AuthenticationsTag = "AuthenticationCredentials";

    public const string BufferSizeTag = "BufferSize";

    public const string CancelationStatusCodesTag = "CancelationStatusCodes";

    public const string CanonicalUriIdTag = "CanonicalId";

    public const string ClearLinkMapBeforeAnalyzeTag = "ClearLinkMapBeforeAnalyze";

    /// <summary>
    /// Reads the writer's EmptySaveFolderBeforeCrawl tag; the field name differs from the string,
    /// and only the string is compared against the file.
    /// </summary>
    public const string ClearSaveFolderTag = "EmptySaveFolderBeforeCrawl";

    public const string ComponentTag = "Component";

    public const string ContentEncodingTag = "ContentEncoding";

    public const string ContentLengthTag = "ContentLength";

    public const string ContentTypeTag = "ContentType";

    public const string CookieJarInputFileNameTag = "CookieJarInputFileName";

    public const string CookieJarOutputFileNameTag = "CookieJarOutputFileName";

    public const string CookiesTag = "Cookies";

    public const string CrawlModeTag = "CrawlMode";

    public const string CreateFolderForDomainTag = "CreateFolderForDomain";

    /// <summary>
    /// Holds KeepOriginalExtension, the same string as
    /// TagNames.WebCrawlerProject.KeepOriginalExtension, whatever the field's name suggests.
    /// </summary>
    public const string CreateFriendlyFilementagesTag = "KeepOriginalExtension";

    /// <summary>
    /// Maps to UserData, a tag separate from CustomSettings, which OldTempIdsTag reads.
    /// </summary>
    public const string CustomVariablesTag = "UserData";

    public const string DefaultDocumentTag = "DefaultDocuments";

    /// <summary>
    /// DeflateEnabled and GZipEnabled, like EntireSite, HonorMetaNoIndex, InlineCss,
    /// InteractiveReport and LastSaved, have no TagNames counterpart.
    /// </summary>
    public const string DeflateEnabledTag = "DeflateEnabled";

    public const string DeleteToRecycleBinTag = "UseRecycleBin";

    public const string DescriptionTag = "Description";

    public const string DisableUriRemappingTag = "DisableUriRemapping";

    public const string DiscardSessionCookiesTag = "DiscardSessionCookies";

    public const string DistanceTag = "Distance";

    public const string DoNotAskForPasswordsTag = "DoNotAskForPasswords";

    public const string DocumentTitleTag = "DocumentTitle";

    public const string DomainAliasTag = "DomainAliases";

    public const string DurationTag = "Duration";

    public const string ETagTag = "ETag";

    public const string EmbeddedBrowserModeTag = "EmbeddedBrowserMode";

    public const string EnableHeaderCheckingTag = "UseHeaderChecking";

    public const string EnabledTag = "Enabled";

    public const string EnforceLimitChecksTag = "EnforceLimitChecks";

    public const string EntireSiteTag = "EntireSite";

    public const string ErrorTag = "ErrorText";

    public const string ExcludedFiletypesTag = "ExcludedContentTypes";

    public const string ExcludedTag = "Excluded";

    public const string FirstSeenScanIndexTag = "FirstSeenScanIndex";

    public const string FlattenWebsiteDirectoriesTag = "FlattenWebsiteDirectories";

    public const string FollowRedirectsTag = "FollowRedirects";

    /// <summary>
    /// This is the one field without the Tag suffix; its value matches
    /// TagNames.WebCrawlerProject.ForceHttpsDomains.
    /// </summary>
    public const string ForceHttpsDomains = "ForceHttpsDomains";

    public const string ForceHttpsTag = "ForceHttps";

    public const string FormsTag = "Forms";

    public const string GZipEnabledTag = "GZipEnabled";

    /// <summary>
    /// Holds CustomHeaders, not Headers, matching TagNames.WebCrawlerProject.CustomHeaders.
    /// </summary>
    public const string HeadersTag = "CustomHeaders";

    public const string HonorCanonicalUrisTag = "HonorCanonicalUris";

    public const string HonorMetaNoIndexTag = "HonorMetaNoIndex";

    /// <summary>
    /// Relationship is the LinkInfo tag of the same name in TagNames; the field name says Host, but
    /// the string does not.
    /// </summary>
    public const string HostRelationshipTag = "Relationship";

    /// <summary>
    /// Holds HtmlCrawlExpressions; the field name says Exclusions, but only the string has to
    /// match.
    /// </summary>
    public const string HtmlExclusionsTag = "HtmlCrawlExpressions";

    public const string HttpStatusCodeTag = "HttpStatus";

    /// <summary>
    /// This one string, Id, matches both TagNames.LinkInfo.LinkId and
    /// TagNames.ConfigurationItem.Id.
    /// </summary>
    public const string IdTag = "Id";

    public const string IgnoreCaseTag = "IgnoreCase";

    public const string IgnoreSslErrorsTag = "IgnoreSslErrors";

    public const string IgnoreUnknownEncodingTag = "IgnoreUnknownContentEncoding";

    public const string IncludedFileTypesTag = "IncludedContentTypes";

    public const string InclusionModeTag = "InclusionMode";

    public const string IncomingLinksTag = "IncomingLinks";

    public const string InlineCssTag = "InlineCss";

    public const string InteractiveReportTag = "InteractiveReport";

    public const string IsExternalTag = "IsExternal";

    public const string KeepAliveTag = "KeepAlive";

    public const string LastCrawledTag = "LastCrawled";

    public const string LastDownloadedScanIndexTag = "LastDownloadedScanIndex";

    public const string LastDownloadedTag = "LastDownloaded";

    public const string LastModifiedTag = "LastModified";

    public const string LastSavedTag = "LastSaved";

    public const string LimitModeTag = "LimitMode";

    /// <summary>
    /// Holds LinkMap, matching TagNames.WebCrawlerProject.LinkMap.
    /// </summary>
    public const string LinksTag = "LinkMap";

    public const string LocalFileTag = "LocalFileName";

    public const string MaxDepthBehaviorTag = "MaxDepthBehavior";

    /// <summary>
    /// Reads ScanDepth, which TagNames keeps under WebCrawlerProject.Limits. The other limit fields
    /// nearby likewise match strings from that nested class.
    /// </summary>
    public const string MaximumDepthTag = "ScanDepth";

    public const string MaximumDistanceAppliesToAllTag = "MaximumDistanceAppliesToAll";

    public const string MaximumDistanceTag = "MaximumDistance";

    public const string MaximumFileSizeTag = "MaximumFileSize";

    public const string MaximumFilesTag = "MaximumFiles";

    public const string MaximumRedirectChainLinksTag = "MaximumRedirectChainLinks";

    public const string MergeValuesTag = "MergeValues";

    public const string MethodTag = "Method";

    public const string MinimumFileSizeTag = "MinimumFileSize";

    public const string NameTag = "Name";

    /// <summary>
    /// The five Old fields match no TagNames string, while the writer's link names are Id,
    /// IncomingLinks, OutgoingLinks and RedirectsToId.
    /// </summary>
    public const string OldIncomingLinkIdTag = "OldIncomingLinkId";

    public const string OldIncomingLinksTag = "OldIncomingLinks";

    public const string OldLinkIdTag = "OldLinkId";

    public const string OldOutgoingLinksTag = "OldOutgoingLinks";

    public const string OldRedirectUriIdTag = "OldRedirectUriId";

    // the add-ins' settings, read from the compound the writer names
    public const string OldTempIdsTag = TagNames.WebCrawlerProject.CustomSettings;

    public const string OptionsTag = "Options";

    public const string OriginReportTag = "OriginReport";

    public const string OriginalUriTag = "OriginalUri";

    public const string OutgoingLinksTag = "OutgoingLinks";

    public const string ParametersTag = "Parameters";

    public const string PasswordTag = "Password";

    public const string PatternTag = "Pattern";

    public const string PrefixModeTag = "PrefixMode";

    /// <summary>
    /// Static readonly, not const: the string is fetched from ResourceStrings.LookupString during
    /// type initialization, so it cannot serve as a case label, and it has no TagNames counterpart
    /// to stay in step with.
    /// </summary>
    public static readonly string PropertyBagTag = ResourceStrings.LookupString(8251);

    public const string ProxyTag = "ProxySettings";

    public const string QueryTag = "QueryPath";

    public const string RedirectUriIdTag = "RedirectsToId";

    public const string RemapExclusionsTag = "RemapExclusions";

    public const string RemapExtensionsTag = "RemapExtensions";

    public const string RemoveEmptyPathSegmentsTag = "RemoveEmptyPathSegments";

    public const string RemoveFragmentsTag = "RemoveFragments";

    public const string ReplacementTag = "Replacement";

    public const string RequestHeadersTag = "RequestHeaders";

    public const string RequestTimeoutTag = "RequestTimeout";

    /// <summary>
    /// The per-minute and per-second fields read the writer's RequestsPerMinuteLimit and
    /// RequestsPerSecondLimit tags.
    /// </summary>
    public const string RequestsPerMinuteTag = "RequestsPerMinuteLimit";

    public const string RequestsPerSecondTag = "RequestsPerSecondLimit";

    public const string ResponseHeadersTag = "ResponseHeaders";

    public const string RulesTag = "Rules";

    public const string SaveFolderTag = "SaveFolder";

    public const string SaveHeadersTag = "SaveHeaders";

    public const string SaveLinkMapTag = "SaveLinkMap";

    public const string ScanIndexTag = "ScanIndex";

    public const string SecurityProtocolTag = "SecurityProtocol";

    public const string SkipReasonTag = "SkipReason";

    public const string SourceTagTag = "SourceTag";

    public const string StripQueryStringTag = "StripQueryString";

    /// <summary>
    /// TypeTag reads Source and SourceTagTag reads SourceTag. They are two distinct LinkInfo tags
    /// in TagNames, so swapping them reads the wrong field.
    /// </summary>
    public const string TypeTag = "Source";

    public const string UpdateLocalTimestampsTag = "UpdateLocalTimestamps";

    public const string UriTag = "Uri";

    public const string UriTransformsTag = "UriStringTransforms";

    public const string UriValidatedTag = "UriValidated";

    public const string UseAlternateDirectoryCharacterTag = "UseAlternateDirectoryCharacter";

    public const string UseExternalLoginTag = "UseExternalLogin";

    public const string UserAgentTag = "UserAgent";

    public const string UsernameTag = "UserName";

    public const string ValueTag = "Value";

    /// <summary>
    /// Filled the same way as PropertyBagTag and likewise absent from TagNames. Because it is
    /// computed at run time, match it with an equality check rather than a switch case.
    /// </summary>
    public static readonly string VersionTag = ResourceStrings.LookupString(8277);
  }
}
