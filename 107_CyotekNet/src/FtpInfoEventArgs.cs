/*
 * Event arguments that carry a single text message.
 */
using System;

namespace Cyotek.Net
{
  public class FtpInfoEventArgs : EventArgs
  {
    #region Fields

    private string _message;

    #endregion

    #region  Constructors

    public FtpInfoEventArgs(string message)
    {
      _message = message;
    }

    /// <summary>
    /// Leaves Message null so that derived classes can assign it later through the protected
    /// setter.
    /// </summary>
    protected FtpInfoEventArgs()
    {
    }

    #endregion

    #region Properties

    public string Message
    {
      get
      {
        return _message;
      }
      protected set
      {
        _message = value;
      }
    }

    #endregion
  }
}
