/*
 * Carries the FtpConnectionProfile an event concerns; the constructor sets it once, and it is
 * exposed read-only.
 */
using System;

namespace Cyotek.Net.Ftp.Profiles.Ui
{
  /// <summary>
  /// Contains FtpConnectionProfile-specific arguments.
  /// </summary>
  public class FtpConnectionProfileEventArgs : EventArgs
  {
    #region  Constructors

    public FtpConnectionProfileEventArgs(FtpConnectionProfile profile)
    {
      this.Profile = profile;
    }

    #endregion

    #region  Properties

    public FtpConnectionProfile Profile { get; }

    #endregion
  }
}
