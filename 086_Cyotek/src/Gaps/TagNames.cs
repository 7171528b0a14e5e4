/*
 * Tag names the project writer uses, grouped into nested classes by record: credentials,
 * configuration items, headers, forms, key/value pairs, limits, links, rules, string transforms
 * and the project itself. NbtWebCrawlerProject repeats most of these strings as its own literals
 * instead of referring to them, so renaming a value here without changing it there makes the
 * reader miss the tag. The same string often appears in several groups, such as Uri, Name, Value,
 * Enabled and Pattern, and each copy can change on its own.
 */
namespace Cyotek.Web.Crawler.Serialization
{
  /// <summary>
  /// Tag names the project writer uses; NbtWebCrawlerProject gives the reader the same names.
  /// </summary>
  internal static class TagNames
  {
    /// <summary>
    /// Password, Uri and UserName; the reader finds these through PasswordTag, UriTag and
    /// UsernameTag.
    /// </summary>
    public static class AuthenticationCredential
    {
      public const string Password = "Password";
      public const string Uri = "Uri";
      public const string UserName = "UserName";
    }

    /// <summary>
    /// Enabled, Id and Uri for a configuration entry; the reader's EnabledTag, IdTag and UriTag
    /// hold the same strings.
    /// </summary>
    public static class ConfigurationItem
    {
      public const string Enabled = "Enabled";
      public const string Id = "Id";
      public const string Uri = "Uri";
    }

    /// <summary>
    /// CustomHeader and KeyValueTag both use Name and Value, so the reader's NameTag and ValueTag
    /// serve both.
    /// </summary>
    public static class CustomHeader
    {
      public const string Name = "Name";
      public const string Value = "Value";
    }

    /// <summary>
    /// The reader matches these through MergeValuesTag, MethodTag, NameTag, OriginalUriTag,
    /// ParametersTag and QueryTag; QueryTag's field name differs, but its value is QueryPath.
    /// </summary>
    public static class Form
    {
      public const string MergeValues = "MergeValues";
      public const string Method = "Method";
      public const string Name = "Name";
      public const string OriginalUri = "OriginalUri";
      public const string Parameters = "Parameters";
      public const string QueryPath = "QueryPath";
    }

    /// <summary>
    /// These are the same strings as CustomHeader; the two classes differ only in name.
    /// </summary>
    public static class KeyValueTag
    {
      public const string Name = "Name";
      public const string Value = "Value";
    }

    /// <summary>
    /// Enabled and Value, the same strings as ConfigurationItem.Enabled and KeyValueTag.Value.
    /// </summary>
    public static class LimitInfo
    {
      public const string Enabled = "Enabled";
      public const string Value = "Value";
    }

    /// <summary>
    /// Link record names. The reader has a matching constant for each, though several of its field
    /// names differ, such as HttpStatusCodeTag, ErrorTag and TypeTag.
    /// </summary>
    public static class LinkInfo
    {
      public const string CanonicalId = "CanonicalId";
      public const string ContentLength = "ContentLength";
      public const string ContentType = "ContentType";
      public const string Description = "Description";
      public const string Distance = "Distance";
      public const string DocumentTitle = "DocumentTitle";
      public const string Duration = "Duration";
      public const string ETag = "ETag";
      public const string ErrorText = "ErrorText";
      public const string Excluded = "Excluded";
      public const string FirstSeenScanIndex = "FirstSeenScanIndex";
      public const string HttpStatus = "HttpStatus";
      public const string IncomingLinks = "IncomingLinks";
      public const string IsExternal = "IsExternal";
      public const string LastDownloaded = "LastDownloaded";
      public const string LastDownloadedScanIndex = "LastDownloadedScanIndex";
      public const string LastModified = "LastModified";
      /// <summary>
      /// The member is LinkId, but the string written is Id, the same string ConfigurationItem.Id
      /// uses.
      /// </summary>
      public const string LinkId = "Id";
      public const string LocalFileName = "LocalFileName";
      public const string OutgoingLinks = "OutgoingLinks";
      public const string RedirectsToId = "RedirectsToId";
      public const string Relationship = "Relationship";
      public const string RequestHeaders = "RequestHeaders";
      public const string ResponseHeaders = "ResponseHeaders";
      public const string ScanIndex = "ScanIndex";
      public const string SkipReason = "SkipReason";
      /// <summary>
      /// Source and SourceTag are different tags; the reader maps Source to TypeTag.
      /// </summary>
      public const string Source = "Source";
      public const string SourceTag = "SourceTag";
      public const string Uri = "Uri";
    }

    /// <summary>
    /// Component, Options and Pattern; the reader's ComponentTag, OptionsTag and PatternTag hold
    /// the same strings.
    /// </summary>
    public static class Rule
    {
      public const string Component = "Component";
      public const string Options = "Options";
      public const string Pattern = "Pattern";
    }

    /// <summary>
    /// Rule and StringTransform share Pattern, so the reader's single PatternTag matches both.
    /// </summary>
    public static class StringTransform
    {
      public const string Pattern = "Pattern";
      public const string Replacement = "Replacement";
    }

    /// <summary>
    /// Project-level names. CrawlAboveRoot, ExtractDataUris, ShowExcludedItems, UseDefaultUserAgent
    /// and UseQueryStringInLocalFileName match no NbtWebCrawlerProject constant, so the reader
    /// never looks them up.
    /// </summary>
    public static class WebCrawlerProject
    {
      public const string AcceptContentTypes = "AcceptContentTypes";
      public const string AcceptLanguage = "AcceptLanguage";
      public const string AdditionalHosts = "AdditionalHosts";
      public const string AdditionalRootUris = "AdditionalRootUris";
      public const string AdditionalUriSource = "AdditionalUriSource";
      public const string AdditionalUriSourceFile = "AdditionalUriSourceFile";
      public const string AlwaysRequestLatestVersion = "AlwaysRequestLatestVersion";
      public const string AuthenticationCredentials = "AuthenticationCredentials";
      public const string BufferSize = "BufferSize";
      public const string CancelationStatusCodes = "CancelationStatusCodes";
      public const string ClearLinkMapBeforeAnalyze = "ClearLinkMapBeforeAnalyze";
      public const string ContentEncoding = "ContentEncoding";
      public const string CookieJarInputFileName = "CookieJarInputFileName";
      public const string CookieJarOutputFileName = "CookieJarOutputFileName";
      public const string Cookies = "Cookies";
      public const string CrawlAboveRoot = "CrawlAboveRoot";
      public const string CrawlMode = "CrawlMode";
      public const string CreateFolderForDomain = "CreateFolderForDomain";
      public const string CustomHeaders = "CustomHeaders";
      /// <summary>
      /// CustomSettings is the one name NbtWebCrawlerProject references directly, through
      /// OldTempIdsTag, so changing it here also changes what the reader looks for.
      /// </summary>
      public const string CustomSettings = "CustomSettings";
      public const string DefaultDocuments = "DefaultDocuments";
      public const string DisableUriRemapping = "DisableUriRemapping";
      public const string DiscardSessionCookies = "DiscardSessionCookies";
      public const string DoNotAskForPasswords = "DoNotAskForPasswords";
      public const string DomainAliases = "DomainAliases";
      /// <summary>
      /// Duration also appears in LinkInfo; both copies are the string the reader's DurationTag
      /// matches.
      /// </summary>
      public const string Duration = "Duration";
      public const string EmbeddedBrowserMode = "EmbeddedBrowserMode";
      /// <summary>
      /// The reader's ClearSaveFolderTag holds this string.
      /// </summary>
      public const string EmptySaveFolderBeforeCrawl = "EmptySaveFolderBeforeCrawl";
      public const string EnforceLimitChecks = "EnforceLimitChecks";
      public const string ExcludedContentTypes = "ExcludedContentTypes";
      public const string ExtractDataUris = "ExtractDataUris";
      public const string FlattenWebsiteDirectories = "FlattenWebsiteDirectories";
      public const string FollowRedirects = "FollowRedirects";
      public const string ForceHttps = "ForceHttps";
      public const string ForceHttpsDomains = "ForceHttpsDomains";
      public const string Forms = "Forms";
      public const string HonorCanonicalUris = "HonorCanonicalUris";
      public const string HtmlCrawlExpressions = "HtmlCrawlExpressions";
      public const string IgnoreCase = "IgnoreCase";
      public const string IgnoreSslErrors = "IgnoreSslErrors";
      public const string IgnoreUnknownContentEncoding = "IgnoreUnknownContentEncoding";
      public const string IncludedContentTypes = "IncludedContentTypes";
      public const string InclusionMode = "InclusionMode";
      public const string KeepAlive = "KeepAlive";
      /// <summary>
      /// The reader looks for this through CreateFriendlyFilementagesTag.
      /// </summary>
      public const string KeepOriginalExtension = "KeepOriginalExtension";
      public const string LastCrawled = "LastCrawled";
      public const string LimitMode = "LimitMode";
      public const string LinkMap = "LinkMap";
      public const string MaxDepthBehavior = "MaxDepthBehavior";
      public const string MaximumDistanceAppliesToAll = "MaximumDistanceAppliesToAll";
      public const string MaximumRedirectChainLinks = "MaximumRedirectChainLinks";
      public const string OriginReport = "OriginReport";
      public const string PrefixMode = "PrefixMode";
      public const string ProxySettings = "ProxySettings";
      public const string RemapExclusions = "RemapExclusions";
      public const string RemapExtensions = "RemapExtensions";
      public const string RemoveEmptyPathSegments = "RemoveEmptyPathSegments";
      public const string RemoveFragments = "RemoveFragments";
      public const string RequestTimeout = "RequestTimeout";
      public const string RequestsPerMinuteLimit = "RequestsPerMinuteLimit";
      public const string RequestsPerSecondLimit = "RequestsPerSecondLimit";
      public const string Rules = "Rules";
      public const string SaveFolder = "SaveFolder";
      public const string SaveHeaders = "SaveHeaders";
      public const string SaveLinkMap = "SaveLinkMap";
      public const string ScanIndex = "ScanIndex";
      public const string SecurityProtocol = "SecurityProtocol";
      public const string ShowExcludedItems = "ShowExcludedItems";
      public const string StripQueryString = "StripQueryString";
      public const string UpdateLocalTimestamps = "UpdateLocalTimestamps";
      public const string Uri = "Uri";
      public const string UriStringTransforms = "UriStringTransforms";
      public const string UriValidated = "UriValidated";
      public const string UseAlternateDirectoryCharacter = "UseAlternateDirectoryCharacter";
      public const string UseDefaultUserAgent = "UseDefaultUserAgent";
      public const string UseExternalLogin = "UseExternalLogin";
      public const string UseHeaderChecking = "UseHeaderChecking";
      public const string UseQueryStringInLocalFileName = "UseQueryStringInLocalFileName";
      public const string UseRecycleBin = "UseRecycleBin";
      public const string UserAgent = "UserAgent";
      /// <summary>
      /// UserData and CustomSettings are separate tags; the reader reads UserData through
      /// CustomVariablesTag.
      /// </summary>
      public const string UserData = "UserData";
      /// <summary>
      /// The limit names are nested here, but the reader keeps them flat as MaximumDistanceTag,
      /// MaximumFileSizeTag, MaximumFilesTag, MinimumFileSizeTag and MaximumDepthTag, the last
      /// holding ScanDepth.
      /// </summary>
      public static class Limits
      {
        public const string MaximumDistance = "MaximumDistance";
        public const string MaximumFileSize = "MaximumFileSize";
        public const string MaximumFiles = "MaximumFiles";
        public const string MinimumFileSize = "MinimumFileSize";
        public const string ScanDepth = "ScanDepth";
      }

    }
  }
}
