/*
 * Flags choosing which links to follow; All sets both bits (3).
 */
namespace Cyotek.Web.Crawler
{
  [System.Flags]
  public enum FollowModes
  {
    None = 0,

    Internal = 1 << 0,

    External = 1 << 1,

    All = Internal | External
  }
}
