#nullable enable

using System.IO;
using System.Threading;

namespace Cyotek.CopyTools
{
  public abstract class CompareService
  {
    #region Fields

    public static readonly CompareService Default = new DefaultCompareService();

    #endregion Fields

    #region Methods

    public abstract bool Compare(Stream src, Stream dst);

    /// <summary>
    /// Opens the source for reading with read sharing. On any exception it retries with read-write
    /// sharing, and a second failure propagates. The destination is opened once with read sharing.
    /// Both streams are disposed after the stream comparison, including when opening the
    /// destination throws.
    /// </summary>
    public virtual bool Compare(string src, IFileSystem srcFileSystem, string dst, IFileSystem dstFileSystem, FileSystemOptions options, CancellationToken token)
    {
      Stream srcStream;

      try
      {
        srcStream = srcFileSystem.Open(src, FileMode.Open, FileAccess.Read, FileShare.Read, options, token);
      }
      catch
      {
        // try to open for reading shared with others because we were denied access 
        srcStream = srcFileSystem.Open(src, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, options, token);
      }

      using (srcStream)
      using (Stream destStream = dstFileSystem.Open(dst, FileMode.Open, FileAccess.Read, FileShare.Read, options, token))
      {
        return this.Compare(srcStream, destStream);
      }
    }

    #endregion Methods
  }
}
