/*
 * An immutable pair holding a decoded data URI's content type, which may be null, and its byte
 * buffer as given.
 */
using System;

namespace Cyotek.Web.Crawler
{
  public sealed class DataUriResult
  {
    #region Fields

    private readonly byte[] _buffer;

    private readonly string _contentType;

    #endregion

    #region Constructors

    public DataUriResult(string contentType, byte[] buffer)
    {
      _contentType = contentType;
      _buffer = buffer;
    }

    #endregion

    #region Properties

    public byte[] Buffer => _buffer;

    public string ContentType => _contentType;

    #endregion
  }
}
