namespace Cyotek.Net
{
  /// <summary>
  /// A reply read from the control connection: its code, the text after the code and the raw reply.
  /// </summary>
  public class FtpResponse
  {
    #region Constructors

    public FtpResponse(FtpResponseCode responseCode)
      : this(responseCode, null, null)
    {
    }

    public FtpResponse(FtpResponseCode responseCode, string responseDescription)
      : this(responseCode, responseDescription, null)
    {
    }

    public FtpResponse(FtpResponseCode responseCode, string responseDescription, string data)
    {
      this.ResponseCode = responseCode;
      this.ResponseDescription = responseDescription;
      this.Data = data;
    }

    public FtpResponse(int responseCode, string responseDescription, string data)
      : this((FtpResponseCode)responseCode, responseDescription, data)
    {
    }

    public FtpResponse(FtpResponse response)
      : this(response.ResponseCode, response.ResponseDescription, response.Data)
    {
    }

    #endregion

    #region Properties

    public string Data { get; }

    public FtpResponseCode ResponseCode { get; }

    public string ResponseDescription { get; }

    /// <summary>
    /// The kind of reply, from the first digit of the code (e.g. 226 is Success).
    /// </summary>
    public FtpResponseType ResponseType
    {
      get
      {
        int kind;

        kind = (int)this.ResponseCode / 100;

        return kind >= 1 && kind <= 6 ? (FtpResponseType)kind : FtpResponseType.Unknown;
      }
    }

    #endregion

    #region Methods

    public override string ToString()
    {
      return this.Data ?? ((int)this.ResponseCode + " " + this.ResponseDescription);
    }

    #endregion
  }
}
