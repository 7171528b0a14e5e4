/*
 * Exception for bad FTP arguments; both message-taking constructors mark it with the SyntaxError
 * response code.
 */
using System;
using System.Runtime.Serialization;

namespace Cyotek.Net
{
  [Serializable]
  public class FtpArgumentException : FtpException
  {
    public FtpArgumentException()
    {
    }

    public FtpArgumentException(string message)
      : base(FtpResponseCode.SyntaxError, message)
    {
    }

    public FtpArgumentException(string message, Exception innerException)
      : base(message, innerException)
    {
      // This base overload takes no response code, so it is assigned here after the base call.
      this.ResponseCode = FtpResponseCode.SyntaxError;
    }

    protected FtpArgumentException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
