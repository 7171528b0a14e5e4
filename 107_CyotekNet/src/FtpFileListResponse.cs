/*
 * An FtpResponse that also carries a list of file names. Each constructor forwards its reply
 * fields to the matching base constructor and keeps the array.
 */
namespace Cyotek.Net
{
  public class FtpFileListResponse : FtpResponse
  {
    #region Fields

    /// <summary>
    /// The array reference passed in is stored and returned as is. Changes made through either
    /// reference are seen by the other, and null is accepted.
    /// </summary>
    private readonly string[] _files;

    #endregion

    #region  Constructors

    public FtpFileListResponse(FtpResponseCode responseCode, string[] files)
      : base(responseCode)
    {
      _files = files;
    }

    public FtpFileListResponse(FtpResponseCode responseCode, string responseDescription, string[] files)
      : base(responseCode, responseDescription)
    {
      _files = files;
    }

    public FtpFileListResponse(FtpResponseCode responseCode, string responseDescription, string data, string[] files)
      : base(responseCode, responseDescription, data)
    {
      _files = files;
    }

    /// <summary>
    /// Takes the reply code as a raw integer for callers that have not mapped it to
    /// FtpResponseCode.
    /// </summary>
    public FtpFileListResponse(int responseCode, string responseDescription, string data, string[] files)
      : base(responseCode, responseDescription, data)
    {
      _files = files;
    }

    public FtpFileListResponse(FtpResponse response, string[] files)
      : base(response)
    {
      _files = files;
    }

    #endregion

    #region Properties

    public string[] Files
    {
      get
      {
        return _files;
      }
    }

    #endregion
  }
}
