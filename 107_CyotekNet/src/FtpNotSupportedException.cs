/*
 * Exception for unsupported FTP operations, tagged with the syntax-error response code by its
 * message constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Cyotek.Net
{
  [Serializable]
  public class FtpNotSupportedException : FtpException
  {
    #region Constructors

    public FtpNotSupportedException()
    {

    }

    public FtpNotSupportedException(string message)
      : base(FtpResponseCode.SyntaxError, message)
    {

    }

    /// <summary>
    /// The base overload used here takes no code, so the code is assigned afterwards through the
    /// protected setter.
    /// </summary>
    public FtpNotSupportedException(string message, Exception innerException)
      : base(message, innerException)
    {
      this.ResponseCode = FtpResponseCode.SyntaxError;
    }

    protected FtpNotSupportedException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {

    }

    #endregion Constructors
  }
}
