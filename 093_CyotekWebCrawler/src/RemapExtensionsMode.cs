/*
 * Chooses how file extensions are remapped, with explicit values from 0 to 5.
 */
namespace Cyotek.Web.Crawler
{
  public enum RemapExtensionsMode
  {
    Disabled = 0,

    Enabled = 1,

    OnlyIfNotPresent = 2,

    OnlyIfNotArbitrary = 3,

    OnlyHtml = 4,
    Arbitrary = 5
  }
}
