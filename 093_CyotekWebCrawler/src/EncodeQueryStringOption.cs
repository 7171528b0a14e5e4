/*
 * Flags for query string encoding; both bits may be combined (3).
 */
namespace Cyotek.Web.Crawler
{
  [System.Flags]
  public enum EncodeQueryStringOption
  {
    None = 0,

    IncludeIdentifier = 1 << 0,

    EncodeValues = 1 << 1

  }
}
