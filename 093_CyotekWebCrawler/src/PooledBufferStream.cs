/*
 * Keeps written data in a pooled byte array until a write would run past the end of the array. At
 * that point it moves what it holds into a file and continues writing there. The file name is
 * either given at construction or obtained from a callback at the moment of the switch. Length is
 * tracked apart from the inner stream, and reads are clamped to it. GetBuffer and ToArray work
 * only while the data is still in memory.
 */
using System;
using System.IO;

namespace Cyotek.Web.Crawler
{
  internal sealed class PooledBufferStream : Stream
  {
    #region Constants

    /// <summary>
    /// 4 * 1024 * 1024 = 4194304 bytes.
    /// </summary>
    public const Int32 DefaultBufferSize = 4 * 1024 * 1024;

    #endregion

    #region Instance Fields

    private readonly Byte[] _buffer;

    private readonly Func<String> _saveLinkCallback;

    private Boolean _disposed;

    private String _fileName;

    /// <summary>
    /// Becomes true when the contents move to a file, stays true afterwards, and is the value
    /// IsModified reports.
    /// </summary>
    private Boolean _inMemory;

    /// <summary>
    /// Counts the bytes written. The inner MemoryStream wraps the whole array and would report the
    /// array's full size as its length, so this field is used instead.
    /// </summary>
    private Int64 _length;

    private Stream _stream;

    #endregion

    #region Constructors

    public PooledBufferStream()
      : this(DefaultBufferSize)
    {
    }

    public PooledBufferStream(Int32 bufferSize)
      : this((String)null, bufferSize)
    {
    }

    public PooledBufferStream(String fileName)
      : this(fileName, DefaultBufferSize)
    {
    }

    public PooledBufferStream(String fileName, Int32 bufferSize)
    {
      _buffer = Cyotek.ArrayPool<Byte>.Shared.Allocate(bufferSize);
      _fileName = fileName;
      // A MemoryStream built over a given array cannot grow, which is why Write switches to a file
      // before any write would exceed the array.
      _stream = new MemoryStream(_buffer);
    }

    public PooledBufferStream(Func<String> fileNameCallback, Int32 bufferSize)
    {
      _buffer = Cyotek.ArrayPool<Byte>.Shared.Allocate(bufferSize);
      _stream = new MemoryStream(_buffer);
      _saveLinkCallback = fileNameCallback;
    }

    #endregion

    #region Properties

    public Int32 Capacity
    {
      get { return _buffer.Length; }
    }

    public String FilePath
    {
      get { return _fileName; }
    }

    public Boolean IsModified
    {
      get { return _inMemory; }
    }

    public override Int64 Length
    {
      get { return _length; }
    }

    public override Int64 Position
    {
      get { return _stream.Position; }
      set { _stream.Position = value; }
    }

    public override Boolean CanRead
    {
      get { return _stream.CanRead; }
    }

    public override Boolean CanSeek
    {
      get { return _stream.CanSeek; }
    }

    public override Boolean CanWrite
    {
      get { return _stream.CanWrite; }
    }

    #endregion

    #region Methods

    public override void Flush()
    {
      _stream.Flush();
    }

    public Byte[] GetBuffer()
    {
      if (_inMemory)
      {
        throw new InvalidOperationException("You cannot obtain the buffer from an instance that is stored on the physical file system.");
      }

      _disposed = true;

      return _buffer;
    }

    public override Int32 Read(Byte[] buffer, Int32 offset, Int32 count)
    {
      Int64 endPosition;
      Int64 length;

      endPosition = _stream.Position + count;
      length = _length;

      if (endPosition > length)
      {
        // Reads past the written length are cut short. With 100 bytes written and Position at 90,
        // a request for 50 bytes reads only 10.
        count = (Int32)(_length - _stream.Position);
      }

      if (count < 1)
      {
        return 0;
      }

      return _stream.Read(buffer, offset, count);
    }

    public override Int64 Seek(Int64 offset, SeekOrigin origin)
    {
      return _stream.Seek(offset, origin);
    }

    public override void SetLength(Int64 value)
    {
      _stream.SetLength(value);
    }

    public Byte[] ToArray()
    {
      Byte[] result;

      if (_inMemory)
      {
        throw new InvalidOperationException("You cannot obtain the contents of an instance that is stored on the physical file system.");
      }

      result = new Byte[_length];

      Buffer.BlockCopy(_buffer, 0, result, 0, (Int32)_length);

      return result;
    }

    public override void Write(Byte[] buffer, Int32 offset, Int32 count)
    {
      if (!_inMemory)
      {
        Int64 endPosition;
        Int64 startPosition;

        endPosition = _stream.Position + count;
        startPosition = _buffer.Length;

        // With the default 4194304-byte array, Position 4194000 and count 1000 give 4195000, which
        // exceeds the array and triggers the switch to a file.
        if (endPosition > startPosition)
        {
          _inMemory = true;

          if (string.IsNullOrEmpty(_fileName))
          {
            if (this._saveLinkCallback != null)
            {
              _fileName = _saveLinkCallback();
            }
          }

          Stream destination;

          destination = System.IO.File.Create(_fileName);
          // Only the bytes up to the current position are copied into the new file before the
          // pending write continues there.
          destination.Write(_buffer, 0, (Int32) _stream.Position);
          _stream.Dispose();
          _stream = destination;
        }
      }

      _stream.Write(buffer, offset, count);
      _length += count;
    }

    protected override void Dispose(Boolean disposing)
    {
      if (disposing)
      {
        if (_stream != null)
        {
          _stream.Dispose();
          _stream = null;
        }

        if (_buffer != null)
        {
          // The array is returned to the pool only if GetBuffer has set this flag.
          if (_disposed)
          {
            Cyotek.ArrayPool<Byte>.Shared.Free(_buffer);
          }
        }
      }

      base.Dispose(disposing);
    }

    #endregion
  }
}
