using System.IO;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// A downloaded body kept in memory rather than in a file.
  /// </summary>
  internal sealed class PendingRequest
  {
    #region Constructors

    public PendingRequest(byte[] buffer, int length)
    {
      this.Buffer = buffer;
      this.Length = length;
    }

    #endregion

    #region Properties

    public byte[] Buffer { get; private set; }

    public int Length { get; private set; }

    #endregion

    #region Methods

    /// <summary>
    /// Drops the buffer once the body has been scanned.
    /// </summary>
    public void Release()
    {
      this.Buffer = null;
      this.Length = 0;
    }

    public Stream CreateStream()
    {
      return new MemoryStream(this.Buffer, 0, this.Length, false);
    }

    #endregion
  }
}
