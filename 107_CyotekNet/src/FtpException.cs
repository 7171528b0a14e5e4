/*
 * Base exception for FTP failures that can carry a server response code alongside the message;
 * derived exceptions set the code through its protected setter.
 */
using System;
using System.Runtime.Serialization;

namespace Cyotek.Net
{
  [Serializable]
  public class FtpException : Exception
  {
    #region Fields

    private FtpResponseCode _responseCode;

    #endregion Fields

    #region Constructors

    public FtpException()
    {
    }

    public FtpException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Only this constructor records a code; the others leave ResponseCode at the enum's default
    /// value.
    /// </summary>
    public FtpException(FtpResponseCode responseCode, string message)
      : base(message)
    {
      this._responseCode = responseCode;
    }

    public FtpException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected FtpException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    #endregion Constructors

    #region Properties

    public FtpResponseCode ResponseCode
    {
      get { return this._responseCode; }
      protected set { this._responseCode = value; }
    }

    #endregion Properties
  }
}
