/*
 * Hands event handlers a file name, a byte count and an FtpResponse, all set once by the
 * constructor and read-only afterwards; unlike FtpTransferEventArgs it has no Cancel.
 */
using System;

namespace Cyotek.Net
{
  public class FtpTransferCompleteEventArgs : EventArgs
  {
    #region Constructors

    public FtpTransferCompleteEventArgs(string fileName, long bytesProcessed, FtpResponse response)
    {
      this.FileName = fileName;
      this.BytesProcessed = bytesProcessed;
      this.Response = response;
    }

    #endregion

    #region Properties

    public long BytesProcessed { get; }

    public string FileName { get; }

    public FtpResponse Response { get; }

    #endregion
  }
}
