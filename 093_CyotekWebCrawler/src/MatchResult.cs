/*
 * Outcome of a match; Error aliases Invalid (0), and Mismatch aliases NotMatched (2).
 */
namespace Cyotek.Web.Crawler
{
  public enum MatchResult
  {
    Invalid = 0,

    Match = 1,

    NotMatched = 2,

    Mismatch = NotMatched,

    Error = Invalid
  }
}
