using System.ComponentModel;

namespace Cyotek.Net
{
  /// <summary>
  /// Progress of an upload or download; a handler can set Cancel to stop the transfer.
  /// </summary>
  public class FtpTransferEventArgs : CancelEventArgs
  {
    #region Constructors

    public FtpTransferEventArgs(string fileName, long totalBytes)
    {
      this.FileName = fileName;
      this.TotalBytes = totalBytes;
    }

    #endregion

    #region Properties

    public long BytesProcessed { get; set; }

    public string FileName { get; }

    public int PercentComplete { get; set; }

    public long TotalBytes { get; }

    #endregion
  }
}
