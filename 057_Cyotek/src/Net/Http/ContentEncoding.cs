using System;

namespace Cyotek.Net.Http
{
  /// <summary>
  /// Content codings a client accepts or a response uses; flags so several can be asked for at once.
  /// </summary>
  [Flags]
  public enum ContentEncoding
  {
    None = 0,

    Identity = 1,

    Deflate = 2,

    GZip = 4,

    Compress = 8,

    BZip2 = 16,

    Brotli = 32,

    Unknown = 64,

    All = Deflate | GZip | Compress | BZip2 | Brotli,

    // names the crawler UI (077) uses
    Gzip = GZip,
    Zstd = 128,
    Sdch = 256
  }
}
