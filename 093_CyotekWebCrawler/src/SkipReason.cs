/*
 * Reasons a crawled address was skipped, with Description attributes supplying display text for
 * some values.
 */
using System.ComponentModel;

namespace Cyotek.Web.Crawler
{
  public enum SkipReason
  {
    /// <summary>
    /// None is zero, so an unset field reads as no skip.
    /// </summary>
    None,
    Unknown,

    [Description("Excluded by Rule")]
    Excluded,
    InvalidContentType,
    External,
    InvalidUri,
    AboveRoot,
    Redirect,
    NotFound,
    NotModified,
    Forbidden,
    Failed,
    BelowMaxDepth,
    NotAcceptable,
    TooManyRedirects,
    UnsupportedProtocol,
    TooManyFiles,
    FileTooSmall,
    FileTooLarge,
    DistanceTooLarge,
    TrustFailure,
    ProxyRedirectNotPermitted,
    RelativeUri,
    [Description("Ignored during scan")]
    NotPermanent,
    MatchesRulePattern,

    // names the crawler UI (077) uses for these values
    Blacklist = MatchesRulePattern,
    /// <summary>
    /// Blacklist reuses MatchesRulePattern's value 24 rather than taking a new one, so DoNotFollow
    /// continues at 25, not 26.
    /// </summary>
    DoNotFollow,
    Ignored,
    VersionNotFound,

    // name the link checker (083) uses
    Duplicate
  }
}
