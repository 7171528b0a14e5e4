/*
 * Keeps written bytes in an array from a shared pool, and once a write would run past that array
 * it copies what has been written so far into a file and carries on writing there. Writes advance
 * a separate length counter that Read and ToArray treat as the end of data, while Position, Seek
 * and SetLength pass straight through to whichever inner stream is current. ToArray and TakeBuffer
 * work only while the data is still in memory. After TakeBuffer hands the pooled array to the
 * caller, Dispose no longer returns it to the pool.
 */
using System;
using System.IO;

namespace Cyotek.Web.Crawler
{
  internal sealed class PooledBufferStream : Stream
  {
    /// <summary>
    /// 4 MiB, used when no size is given.
    /// </summary>
    public const int DefaultBufferSize = 4194304;

    private readonly byte[] _buffer;

    /// <summary>
    /// Called at most once, on the first spill to disk, and only when no filename was supplied.
    /// </summary>
    private readonly Func<string> _filenameProvider;

    private string _filename;

    private long _length;

    /// <summary>
    /// Set by TakeBuffer; while true, Dispose keeps the array out of the pool because the caller
    /// now holds it.
    /// </summary>
    private bool _useFile;

    private Stream _stream;

    #region Instance Fields

    /// <summary>
    /// Becomes true on the first spill to disk and is never reset; IsFileBacked reports it.
    /// </summary>
    private bool _isDirty;

    #endregion

    #region Public Constructors

    public PooledBufferStream()
      : this(DefaultBufferSize)
    {
    }

    public PooledBufferStream(int size)
      : this((string)null, size)
    {
    }

    public PooledBufferStream(string filename)
      : this(filename, DefaultBufferSize)
    {
    }

    public PooledBufferStream(string filename, int size)
    {
      this._buffer = ArrayPool<byte>.Shared.Allocate(size);
      this._filename = filename;
      // A MemoryStream over the whole pooled array has a fixed capacity equal to the array length
      // and cannot grow past it.
      this._stream = new MemoryStream(this._buffer);
    }

    public PooledBufferStream(Func<string> filenameProvider, int size)
    {
      this._buffer = ArrayPool<byte>.Shared.Allocate(size);
      this._filenameProvider = filenameProvider;
      this._stream = new MemoryStream(this._buffer);
    }

    #endregion

    #region Public Properties

    public int BufferCapacity => this._buffer.Length;

    public string FilePath => this._filename;

    public bool IsFileBacked => this._isDirty;

    public override long Length => this._length;

    public override long Position
    {
      get { return this._stream.Position; }
      set { this._stream.Position = value; }
    }

    public override bool CanRead => this._stream.CanRead;

    public override bool CanSeek => this._stream.CanSeek;

    public override bool CanWrite => this._stream.CanWrite;

    #endregion

    #region Public Methods

    public override void Flush()
    {
      this._stream.Flush();
    }

    public byte[] TakeBuffer()
    {
      if (this._isDirty)
      {
        throw new InvalidOperationException("This stream has data held on disk, which cannot be fetched as an array.");
      }

      this._useFile = true;

      return this._buffer;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
      // Clamps the read to the written length rather than the array length, since the MemoryStream
      // spans the whole pooled array and would otherwise return unwritten bytes. Example: length
      // 100, position 90 and count 50 give a count of 10.
      long target = this._stream.Position + count;
      long length = this._length;

      if (target > length)
      {
        count = (int)(this._length - this._stream.Position);
      }

      if (count <= 0)
      {
        return 0;
      }

      return this._stream.Read(buffer, offset, count);
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
      return this._stream.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
      this._stream.SetLength(value);
    }

    public byte[] ToArray()
    {
      if (this._isDirty)
      {
        throw new InvalidOperationException("This stream has data held on disk, which cannot be fetched as an array.");
      }

      byte[] bytes;

      bytes = new byte[this._length];

      Buffer.BlockCopy(this._buffer, 0, bytes, 0, (int)this._length);

      return bytes;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
      // Spill check: with a 4194304-byte array, position 4194000 and count 500, the target 4194500
      // exceeds the array, so writing switches to a file. After the switch, every later write
      // skips this check.
      if (!this._isDirty && (this._stream.Position + (long)count) > this._buffer.Length)
      {
        Stream newStream;

        this._isDirty = true;

        if (string.IsNullOrEmpty(this._filename) && this._filenameProvider != null)
        {
          this._filename = this._filenameProvider();
        }

        newStream = File.Create(this._filename);

        // Only bytes before the current position are copied, so the file starts with everything
        // written up to this point.
        newStream.Write(this._buffer, 0, (int)this._stream.Position);

        this._stream.Dispose();

        this._stream = newStream;
      }

      this._stream.Write(buffer, offset, count);

      // Counts every written byte, whichever inner stream received it.
      this._length += count;
    }

    #endregion

    #region Overridden Members

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this._stream != null)
        {
          this._stream.Dispose();
          this._stream = null;
        }

        // The array goes back to the pool only if TakeBuffer never handed it out.
        if (this._buffer != null && !this._useFile)
        {
          ArrayPool<byte>.Shared.Free(this._buffer);
        }
      }

      base.Dispose(disposing);
    }

    #endregion
  }
}
