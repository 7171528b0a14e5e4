/*
 * Hands event handlers one FtpResponse, set by the constructor and read-only afterwards.
 */
using System;

namespace Cyotek.Net
{
  public class FtpReponseEventArgs : EventArgs
  {
    #region Constructors

    public FtpReponseEventArgs(FtpResponse response)
    {
      this.Response = response;
    }

    #endregion

    #region Properties

    public FtpResponse Response { get; }

    #endregion
  }
}
