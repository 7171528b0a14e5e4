using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Cyotek
{
  /// <summary>
  /// Provides extension methods for <see cref="Stream"/>
  /// </summary>
  public static class StreamExtensions
  {
    #region Constants

    /// <summary>
    /// IsEqualTo compares each block as one Int64, which takes exactly 8 bytes.
    /// </summary>
    private const int _readSize = 8; // don't change this

    #endregion Constants

    #region Public Methods

    public static void CopyTo(this Stream input,
                              Stream output)
    {
      byte[] buffer;
      int read;

      // Buffer size is an arbitrary chunk size; Read may return fewer bytes, and only those are
      // written.
      buffer = new byte[16345];

      while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
      {
        output.Write(buffer, 0, read);
      }
    }

    /// <summary>
    /// Determines whether a file has ZLIB compression flags in its header
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <returns>
    ///   <c>true</c> if the file appears to be ZLIB compressed; otherwise <c>false</c>.
    /// </returns>
    /// <remarks>Compression levels are ignored</remarks>
    public static bool IsDeflateCompressed(this Stream stream)
    {
      int value;
      long position;

      // The position is restored afterwards, so the stream must be seekable; callers can probe and
      // then read from the start.
      position = stream.Position;
      value = stream.ReadByte();

      bool result;

      result = value != -1;

      if (result)
      {
        byte flag;
        bool compressed;
        bool dictionary;
        bool level;

        flag = (byte)value;
        compressed = (flag & 0x01) != 0;
        dictionary = (flag & 0x02) != 0;
        level = (flag & 0x04) != 0;

        // Bit 0 set plus exactly one of bits 1 and 2: 0x03 and 0x05 pass, while 0x07 and 0x01
        // fail.
        result = compressed && (dictionary || level) && !(dictionary && level);
      }

      stream.Position = position;

      return result;
    }

    /// <summary>
    /// Byte byte comparison of two <see cref="Stream" /> objects using a configurable buffer size for comparison.
    /// </summary>
    /// <param name="stream1">The stream1.</param>
    /// <param name="stream2">The stream2.</param>
    /// <param name="bufferSize">The buffer size in bytes.</param>
    /// <returns>
    ///   <c>true</c> if both streams match, otherwise <c>false</c>.
    /// </returns>
    public static bool IsEqualTo(this Stream stream1,
                                 Stream stream2,
                                 int bufferSize)
    {
      bool result;

      result = true;

      byte[] buffer1;
      byte[] buffer2;

      buffer1 = new byte[bufferSize];
      buffer2 = new byte[bufferSize];

      while (stream1.Position < stream1.Length && result)
      {
        int read;

        read = stream1.Read(buffer1, 0, bufferSize);
        // The second stream's read count is not checked, so a shorter stream2 leaves old bytes in
        // buffer2; only stream1's length is compared.
        stream2.Read(buffer2, 0, bufferSize);

        for (int i = 0; i < read; ++i)
        {
          if (buffer1[i] != buffer2[i])
          {
            result = false;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Byte byte comparison of two <see cref="Stream" /> objects using an 8 byte buffer size for comparison.
    /// </summary>
    /// <param name="stream1">The stream1.</param>
    /// <param name="stream2">The stream2.</param>
    /// <returns>
    ///   <c>true</c> if both streams match, otherwise <c>false</c>.
    /// </returns>
    /// <remarks>Comparisons are made in 8 byte segments, so this method should be quicker than
    /// <see cref="IsEqualTo(Stream,Stream,int)"/> using smaller buffer sizes.</remarks>
    public static bool IsEqualTo(this Stream stream1,
                                 Stream stream2)
    {
      byte[] buffer1;
      byte[] buffer2;
      bool result;

      result = true;

      int readCount;

      // Compares whole 8-byte blocks: a 20-byte stream gives ceil(20/8) = 3 reads.
      readCount = (int)Math.Ceiling(stream1.Length / (double)StreamExtensions._readSize);
      buffer1 = new byte[StreamExtensions._readSize];
      buffer2 = new byte[StreamExtensions._readSize];

      for (int i = 0; i < readCount; i++)
      {
        stream1.Read(buffer1, 0, StreamExtensions._readSize);
        stream2.Read(buffer2, 0, StreamExtensions._readSize);

        // On a short last read the buffers keep bytes from the previous block, and stream lengths
        // are never compared.
        if (BitConverter.ToInt64(buffer1, 0) != BitConverter.ToInt64(buffer2, 0))
        {
          result = false;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Determines whether a file has GZIP compression flags in its header
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <returns>
    ///   <c>true</c> if the file appears to be GZIP compressed; otherwise <c>false</c>.
    /// </returns>
    /// <remarks>Only the first four bytes are checked so <c>false positives</c> may exist.</remarks>
    // https://tools.ietf.org/html/rfc1952, section 2.3.1
    public static bool IsGzipCompressed(this Stream stream)
    {
      long position;

      position = stream.Position;

      byte[] header;
      bool result;

      header = new byte[4]; // id1, id2, cpr, flags
      result = stream.Read(header, 0, 4) == 4;
      if (result)
      {
        // Checks the two ID bytes and compression method 8 (deflate).
        result = header[0] == 0x1f && header[1] == 0x8b && header[2] == 0x08; // flags (bit value) are ignored
      }

      stream.Position = position;

      return result;
    }

    /// <summary>
    /// Compares the values of the calculated hashes of both streams.
    /// </summary>
    /// <typeparam name="T">A type derived from <see cref="HashAlgorithm"/>.</typeparam>
    /// <param name="stream1">The stream1.</param>
    /// <param name="stream2">The stream2.</param>
    /// <returns>
    /// <c>true</c> if both streams have the same hash value, otherwise <c>false</c>.
    /// </returns>
    /// <remarks>
    /// Technically, different values may still register as equal, if they match on a hash collision.
    /// </remarks>
    public static bool MatchesHashOf<T>(this Stream stream1,
                                        Stream stream2)
      where T : HashAlgorithm, new()
    {
      byte[] stream1Hash;
      byte[] stream2Hash;

      // Each stream is hashed from its current position to its end with a fresh instance.
      using (HashAlgorithm hashAlgorithm = new T())
      {
        stream1Hash = hashAlgorithm.ComputeHash(stream1);
      }

      using (HashAlgorithm hashAlgorithm = new T())
      {
        stream2Hash = hashAlgorithm.ComputeHash(stream2);
      }

      return stream1Hash.SequenceEqual(stream2Hash);
    }


    /// <summary>
    /// Compares the values of the calculated MD5 hashes of both streams.
    /// </summary>
    /// <param name="stream1">The stream1.</param>
    /// <param name="stream2">The stream2.</param>
    /// <returns>
    ///   <c>true</c> if both streams have the same hash value, otherwise <c>false</c>.
    /// </returns>
    public static bool MatchesMd5HashOf(this Stream stream1,
                                        Stream stream2)
    {
      return StreamExtensions.MatchesHashOf<MD5CryptoServiceProvider>(stream1, stream2);
    }

    /// <summary>
    /// Converts a portion of a stream into a string
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="length">The length.</param>
    /// <returns>Stream content from current position to length as a string content</returns>
    public static string ReadString(this Stream stream,
                                    int length)
    {
      byte[] buf;

      buf = new byte[length];

      // The bytes read are not checked; a short read leaves trailing zero bytes in the string.
      stream.Read(buf, 0, buf.Length);

      // Stream.Read advances to position so subsequent calls continue
      return Encoding.ASCII.GetString(buf);
    }

    public static string ReadStringLittleEndian(this Stream stream)
    {
      int length;

      // A 16-bit length prefix caps the byte count at 65535.
      length = stream.ReadUInt16LittleEndian();

      return stream.ReadStringLittleEndian(length);
    }

    public static string ReadStringLittleEndian(this Stream stream,
                                                int length)
    {
      byte[] buf;

      buf = new byte[length];

      stream.Read(buf, 0, buf.Length);

      return Encoding.UTF8.GetString(buf);
    }

    public static int ReadUInt16LittleEndian(this Stream stream)
    {
      // Operands are evaluated left to right, so the first byte is the low byte; at end of stream
      // ReadByte gives -1, which corrupts the result.
      return stream.ReadByte() | stream.ReadByte() << 8;
    }

    public static int ReadUInt32LittleEndian(this Stream stream)
    {
      // Each byte is cast before shifting, so a -1 from end of stream becomes 0xFF; a top byte of
      // 0x80 or more makes the int negative.
      return (byte)stream.ReadByte() |
          (byte)stream.ReadByte() << 8 |
          (byte)stream.ReadByte() << 16 |
          (byte)stream.ReadByte() << 24;
    }

    /// <summary>
    /// Writes content as a string into the current position in stream
    /// this must be compatible with ASCII encoding for .NET to parse the
    /// bytes correctly
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="value">The string content.</param>
    public static void Write(this Stream stream,
                             string value)
    {
      byte[] data;

      // Characters outside ASCII are written as '?'.
      data = Encoding.ASCII.GetBytes(value);
      stream.Write(data, 0, data.Length);
    }

    [CLSCompliant(false)]
    public static void WriteLittleEndian(this Stream stream,
                                         ushort value)
    {
      stream.WriteByte((byte)value);
      stream.WriteByte((byte)(value >> 8));
    }

    public static void WriteLittleEndian(this Stream stream,
                                         int value)
    {
      stream.WriteByte((byte)value);
      stream.WriteByte((byte)(value >> 8));
      stream.WriteByte((byte)(value >> 16));
      stream.WriteByte((byte)(value >> 24));
    }

    public static void WriteLittleEndian(this Stream stream,
                                         string value,
                                         bool includeLength)
    {
      byte[] data;

      data = Encoding.UTF8.GetBytes(value);

      if (includeLength)
      {
        // The length is in UTF-8 bytes, not characters; over 65535 the ushort cast wraps, and the
        // prefix no longer matches the data.
        stream.WriteLittleEndian((ushort)data.Length);
      }

      stream.Write(data, 0, data.Length);
    }

    #endregion Public Methods
  }
}
