using System.ComponentModel;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Bit 3 is unused, so Query is 16; PathAndQuery is 20 and Uri is 23.
  /// </summary>
  [System.Flags]
  public enum RuleComponent
  {
    None = 0,

    Scheme = 1 << 0,

    Authority = 1 << 1,

    Path = 1 << 2,

    [Description("Query String")]
    Query = 1 << 4,

    [Description("Path and Query String")]
    PathAndQuery = Path | Query,

    [Description("Entire URL")]
    Uri = Authority | PathAndQuery | Scheme,

    /// <summary>
    /// ContentType (32) lies outside Uri, so it must be set on its own.
    /// </summary>
    ContentType = 1 << 5,
    UriScheme = Scheme,
    UriHost = Authority,
    UriPath = Path,
    ByteArray = Query,

    // names the New Project Wizard (080) uses: a file's extension is matched in the path, a file name in the path
    // and query
    Extension = Path,
    File = PathAndQuery
  }
}
