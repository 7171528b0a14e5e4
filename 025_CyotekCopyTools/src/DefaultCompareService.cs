/*
 * Validates that both streams exist, can seek and can be read, then rewinds them and compares
 * their contents with the IsEqualTo stream extension.
 */
#nullable enable

using System;
using System.IO;

namespace Cyotek.CopyTools
{
  public sealed class DefaultCompareService : CompareService
  {
    #region Overridden Methods

    public override bool Compare(Stream src, Stream dst)
    {
      // Each invalid argument throws before either stream is moved; the null checks come first,
      // then the seek checks, then the read checks.
      if (src == null)
      {
        throw new ArgumentNullException(nameof(src));
      }

      if (dst == null)
      {
        throw new ArgumentNullException(nameof(dst));
      }

      if (!src.CanSeek)
      {
        throw new ArgumentException(Resources.Stream_Not_Seekable, nameof(src));
      }

      if (!dst.CanSeek)
      {
        throw new ArgumentException(Resources.Stream_Not_Seekable, nameof(dst));
      }

      if (!src.CanRead)
      {
        throw new ArgumentException(Resources.Stream_Not_Readable, nameof(src));
      }

      if (!dst.CanRead)
      {
        throw new ArgumentException(Resources.Stream_Not_Readable, nameof(dst));
      }

      // Rewinding makes the comparison cover whole streams regardless of earlier reads; the
      // positions afterwards are wherever IsEqualTo leaves them.
      src.Seek(0, SeekOrigin.Begin);
      dst.Seek(0, SeekOrigin.Begin);

      return src.IsEqualTo(dst);
    }

    #endregion Overridden Methods
  }
}
