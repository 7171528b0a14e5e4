/*
 * Reports an invalid FTP response and keeps the raw description apart from the composed message;
 * the FtpResponse constructor unpacks the code and description into the two-value constructor,
 * which adds the message prefix.
 */
using System;
using System.Runtime.Serialization;

namespace Cyotek.Net
{
  [Serializable]
  public class FtpInvalidResponseException : FtpException
  {
    #region Fields

    private string _responseDescription;

    #endregion Fields

    #region Constructors

    public FtpInvalidResponseException()
    {
    }

    public FtpInvalidResponseException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// The response is dereferenced before any check, so passing null throws
    /// NullReferenceException.
    /// </summary>
    public FtpInvalidResponseException(FtpResponse response)
      : this(response.ResponseCode, response.ResponseDescription)
    {
    }

    /// <summary>
    /// For example, the description "Not logged in" yields the Message "Invalid FTP response: Not
    /// logged in", while ResponseDescription keeps "Not logged in".
    /// </summary>
    public FtpInvalidResponseException(FtpResponseCode responseCode, string responseDescription)
      : base(responseCode, "Invalid FTP response: " + responseDescription)
    {
      this._responseDescription = responseDescription;
    }

    public FtpInvalidResponseException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected FtpInvalidResponseException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    #endregion Constructors

    #region Properties

    public string ResponseDescription
    {
      get { return this._responseDescription; }
      protected set { this._responseDescription = value; }
    }

    #endregion Properties
  }
}
