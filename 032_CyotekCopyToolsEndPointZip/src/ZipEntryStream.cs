using System;
using System.IO;
using Ionic.Zip;

namespace Cyotek.CopyTools.EndPoint.Zip
{
  /// <summary>
  /// Represents a stream of a file contained within a zip archive.
  /// </summary>
  internal sealed class ZipEntryStream : Stream
  {
    #region Instance Fields

    private readonly FileAccess _fileAccess;

    private readonly ZipEntry _fileEntry;

    private readonly ZipFile _parent;

    /// <summary>
    /// Set only by Write. The archive is updated on dispose only when this is true, so a write
    /// stream that was never written to leaves the entry unchanged.
    /// </summary>
    private bool _dirty;

    /// <summary>
    /// Holds the whole entry in memory. It stays null until first use (see CheckStream) and is null
    /// again after Dispose.
    /// </summary>
    private MemoryStream _stream;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ZipEntryStream" /> class using the specified arguments.
    /// </summary>
    /// <param name="parent">The <see cref="ZipFile"/> instance holding the actual data.</param>
    /// <param name="fileEntry">The zip entry associated with this stream.</param>
    /// <param name="fileAccess">
    /// A value indicating the file access mode used when extracing folders and files from the archive. This
    /// argument must be either <see cref="FileAccess.Read"/> or <see cref="FileAccess.Write"/>.
    /// </param>
    /// <exception cref="ArgumentException">The file access is not <see cref="FileAccess.Read"/> or
    /// <see cref="FileAccess.Write"/>.</exception>
    public ZipEntryStream(FileAccess fileAccess, ZipFile parent, ZipEntry fileEntry)
    {
      // ReadWrite is rejected because the two modes fill the buffer differently: read extracts the
      // entry, write starts empty.
      if (fileAccess != FileAccess.Read && fileAccess != FileAccess.Write)
      {
        throw new ArgumentException("File access must be read or write only", "fileAccess");
      }

      _parent = parent;
      _fileEntry = fileEntry;
      _fileAccess = fileAccess;
    }

    #endregion

    #region Properties

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports reading.
    /// </summary>
    /// <returns>
    /// true if the stream supports reading; otherwise, false.
    /// </returns>
    public override bool CanRead
    {
      get
      {
        return _fileAccess == FileAccess.Read;
      }
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports seeking.
    /// </summary>
    /// <returns>
    /// true if the stream supports seeking; otherwise, false.
    /// </returns>
    public override bool CanSeek
    {
      get
      {
        // Seeking works in either mode because all access goes through the in-memory buffer.
        return true;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the current stream supports reading or writing.
    /// </summary>
    public override bool CanTimeout
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports writing.
    /// </summary>
    /// <returns>
    /// true if the stream supports writing; otherwise, false.
    /// </returns>
    public override bool CanWrite
    {
      get
      {
        return _fileAccess == FileAccess.Write;
      }
    }

    /// <summary>
    /// When overridden in a derived class, gets the length in bytes of the stream.
    /// </summary>
    /// <returns>
    /// A long value representing the length of the stream in bytes.
    /// </returns>
    /// <exception cref="T:System.NotSupportedException">
    /// A class derived from Stream does not support seeking.
    /// </exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override long Length
    {
      get
      {
        this.CheckStream();

        return _stream.Length;
      }
    }

    /// <summary>
    /// When overridden in a derived class, gets or sets the position within the current stream.
    /// </summary>
    /// <returns>
    /// The current position within the stream.
    /// </returns>
    /// <exception cref="T:System.IO.IOException">
    /// An I/O error occurs.
    /// </exception>
    /// <exception cref="T:System.NotSupportedException">
    /// The stream does not support seeking.
    /// </exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override long Position
    {
      get
      {
        this.CheckStream();

        return _stream.Position;
      }
      set
      {
        this.CheckStream();

        _stream.Position = value;
      }
    }

    /// <summary>
    /// Gets or sets a value, in miliseconds, that determines how long the stream will attempt to read before timing out.
    /// </summary>
    public override int ReadTimeout
    {
      get { return _stream.ReadTimeout; }
      set { _stream.ReadTimeout = value; }
    }

    /// <summary>
    /// Gets or sets a value, in miliseconds, that determines how long the stream will attempt to write before timing out.
    /// </summary>
    public override int WriteTimeout
    {
      get { return _stream.WriteTimeout; }
      set { _stream.WriteTimeout = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// When overridden in a derived class, clears all buffers for this stream and causes any buffered data to be written to the underlying device.
    /// </summary>
    /// <exception cref="T:System.IO.IOException">
    /// An I/O error occurs.
    /// </exception>
    public override void Flush()
    {
      // This flushes only the memory buffer. Nothing reaches the archive until the stream is
      // disposed.
      if (_fileAccess != FileAccess.Write)
      {
        throw new NotSupportedException("Cannot flush read streams.");
      }

      this.CheckStream();

      _stream.Flush();
    }

    /// <summary>
    /// When overridden in a derived class, reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
    /// </summary>
    /// <returns>
    /// The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available, or zero (0) if the end of the stream has been reached.
    /// </returns>
    /// <param name="buffer">
    /// An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source.
    /// </param>
    /// <param name="offset">
    /// The zero-based byte offset in buffer at which to begin storing the data read from the current stream.
    /// </param>
    /// <param name="count">
    /// The maximum number of bytes to be read from the current stream.
    /// </param>
    /// <exception cref="T:System.ArgumentException">
    /// The sum of offset and count is larger than the buffer length.
    /// </exception>
    /// <exception cref="T:System.ArgumentNullException">
    /// buffer is null.
    /// </exception>
    /// <exception cref="T:System.ArgumentOutOfRangeException">
    /// offset or count is negative.
    /// </exception>
    /// <exception cref="T:System.IO.IOException">
    /// An I/O error occurs.
    /// </exception>
    /// <exception cref="T:System.NotSupportedException">
    /// The stream does not support reading.
    /// </exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override int Read(byte[] buffer, int offset, int count)
    {
      // There is no access check here. On a write stream this reads back only bytes written
      // through this instance.
      this.CheckStream();

      return _stream.Read(buffer, offset, count);
    }

    /// <summary>
    /// When overridden in a derived class, sets the position within the current stream.
    /// </summary>
    /// <returns>
    /// The new position within the current stream.
    /// </returns>
    /// <param name="offset">
    /// A byte offset relative to the origin parameter.
    /// </param>
    /// <param name="origin">
    /// A value of type <see cref="T:System.IO.SeekOrigin" /> indicating the reference point used to obtain the new position.
    /// </param>
    /// <exception cref="T:System.IO.IOException">
    /// An I/O error occurs.
    /// </exception>
    /// <exception cref="T:System.NotSupportedException">
    /// The stream does not support seeking, such as if the stream is constructed from a pipe or console output.
    /// </exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override long Seek(long offset, SeekOrigin origin)
    {
      this.CheckStream();

      return _stream.Seek(offset, origin);
    }

    /// <summary>
    /// When overridden in a derived class, sets the length of the current stream.
    /// </summary>
    /// <param name="value">
    /// The desired length of the current stream in bytes.
    /// </param>
    /// <exception cref="T:System.IO.IOException">
    /// An I/O error occurs.
    /// </exception>
    /// <exception cref="T:System.NotSupportedException">
    /// The stream does not support both writing and seeking, such as if the stream is constructed from a pipe or console output.
    /// </exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override void SetLength(long value)
    {
      if (_fileAccess != FileAccess.Write)
      {
        throw new NotSupportedException("Cannot set length on read streams.");
      }

      this.CheckStream();

      _stream.SetLength(value);
    }

    /// <summary>
    /// When overridden in a derived class, writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
    /// </summary>
    /// <param name="buffer">
    /// An array of bytes. This method copies count bytes from buffer to the current stream.
    /// </param>
    /// <param name="offset">
    /// The zero-based byte offset in buffer at which to begin copying bytes to the current stream.
    /// </param>
    /// <param name="count">
    /// The number of bytes to be written to the current stream.
    /// </param>
    /// <exception cref="T:System.ArgumentException">
    /// The sum of offset and count is greater than the buffer length.
    /// </exception>
    /// <exception cref="T:System.ArgumentNullException">
    /// buffer is null.
    /// </exception>
    /// <exception cref="T:System.ArgumentOutOfRangeException">
    /// offset or count is negative.
    /// </exception>
    /// <exception cref="T:System.IO.IOException">
    /// An I/O error occurs.
    /// </exception>
    /// <exception cref="T:System.NotSupportedException">
    /// The stream does not support writing.
    /// </exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override void Write(byte[] buffer, int offset, int count)
    {
      if (_fileAccess != FileAccess.Write)
      {
        throw new NotSupportedException(Errors.FileReadOnly);
      }

      this.CheckStream();

      _stream.Write(buffer, offset, count);
      // Set after the write succeeds, so a write that throws does not mark the stream dirty.
      _dirty = true;
    }

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:System.IO.Stream" /> and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      // A stream that was never touched has no buffer, so it neither extracts nor updates
      // anything. A second Dispose also finds null and does nothing.
      if (_stream != null)
      {
        // Must run before the buffer is disposed, because CloseStream still calls Flush and sets
        // Position on it.
        this.CloseStream();

        _stream.Dispose();
        _stream = null;
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Closes the stream.
    /// </summary>
    private void CloseStream()
    {
      if (_dirty)
      {
        _stream.Flush();
        // ToArray copies the whole buffer whatever the position, so this rewind does not affect
        // the bytes passed on.
        _stream.Position = 0;

        // Replaces or adds the entry with the buffered bytes as its entire content. The archive
        // records the change in memory, and it reaches disk only when the ZipFile is saved.
        _parent.UpdateEntry(_fileEntry.FileName, _stream.ToArray());
      }
    }

    /// <summary>
    /// Recreates the memory stream if necessary.
    /// </summary>
    private void CheckStream()
    {
      if (_stream == null)
      {
        _stream = new MemoryStream();

        // Read mode decompresses the entire entry into memory, so its uncompressed size must fit
        // there. Write mode starts empty, so written data replaces the entry rather than patching
        // it.
        if (_fileAccess == FileAccess.Read)
        {
          _fileEntry.Extract(_stream);
        }

        // Extract leaves the position at the end, so the buffer is rewound before the first read.
        _stream.Position = 0;
      }
    }

    #endregion
  }
}
