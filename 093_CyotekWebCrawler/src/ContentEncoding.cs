/*
 * Bit flags for compression schemes; Classic combines 1, 2 and 16 into 19, and All sets every
 * single-bit member (59).
 */
namespace Cyotek.Web.Crawler
{
  [System.Flags]
  public enum ContentEncoding
  {
    None = 0,

    Deflate = 1,

    Gzip = 2,

    Classic = Deflate | Gzip | Compress,

    Brotli = 8,

    Compress = 16,

    BZip2 = 0b10_0000,

    All = Brotli | Compress | BZip2 | Deflate | Gzip,
  }
}
