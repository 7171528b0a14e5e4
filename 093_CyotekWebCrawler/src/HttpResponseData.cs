/*
 * Pairs a byte buffer with its count of valid bytes, reads those bytes as a read-only stream, and
 * returns the buffer to the shared pool on Free.
 */
using System;
using System.IO;

namespace Cyotek.Web.Crawler
{
  internal class HttpResponseData
  {
    #region Fields

    private readonly byte[] _buffer;

    private readonly int _size;

    #endregion

    #region Constructors

    public HttpResponseData(byte[] buffer, int size)
    {
      this._buffer = buffer;
      this._size = size;
    }

    #endregion

    #region Properties

    public byte[] Buffer
    {
      get { return this._buffer; }
    }

    public int Size
    {
      get { return this._size; }
    }

    #endregion

    #region Methods

    public Stream GetStream()
    {
      // Wraps only the first Size bytes without copying them, so any extra length in the buffer is
      // never read.
      return new MemoryStream(this._buffer, 0, this._size, false, false);
    }

    internal void Free()
    {
      Cyotek.ArrayPool<byte>.Shared.Free(this._buffer);
    }

    #endregion
  }
}
