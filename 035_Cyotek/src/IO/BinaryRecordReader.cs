/*
 * Reads a binary stream laid out as an eight-byte header followed by result sets. Each set is
 * opened by a ResultStart code and closed by ResultEnd, and holds records between RecordStart and
 * RecordEnd whose fields are values tagged by a one-byte CodeSymbol. Read and NextResult move the
 * position record by record. The typed Get methods check that the current code matches, decode the
 * payload and load the next code. All of them share one scratch buffer and the current code in
 * _byteCode, so a Get call works only after Read has returned true, and calls must follow the
 * field order in the stream.
 */
using System;
using System.IO;
using System.Text;
using Cyotek.Text;

namespace Cyotek.IO
{
  public class BinaryRecordReader : IDisposable
  {
    #region Constants

    /// <summary>
    /// The header is four ASCII signature bytes, then a little-endian Int16 version at offset 4 and
    /// an Int16 format version at offset 6.
    /// </summary>
    private const int _headerLength = 8;

    #endregion

    #region Fields

    /// <summary>
    /// Scratch space for fixed-width payloads and length prefixes; it starts at 16 bytes and is
    /// replaced by a larger array when a string needs more, and is never shrunk.
    /// </summary>
    private byte[] _buffer;

    /// <summary>
    /// Code of the token at the current position; each Get method leaves it on the code that
    /// follows the value it consumed.
    /// </summary>
    private CodeSymbol _byteCode;

    private bool _disposed;

    private Encoding _encoding;

    /// <summary>
    /// Set when reading the next code hits end of stream, or when Read meets a code that cannot
    /// start a result or a record.
    /// </summary>
    private bool _eof;

    private short _formatVersion;

    private byte[] _guidBuffer;

    private bool _hasHeader;

    private bool _inRecord;

    private bool _inResult;

    private string _signature;

    private Stream _stream;

    /// <summary>
    /// Holds the leaveOpen argument; Dispose closes the stream only when it is false.
    /// </summary>
    private bool _streamOwner;

    private short _version;

    #endregion

    #region Constructors

    public BinaryRecordReader(Stream stream)
      : this(stream, CyotekEncoding.UTF8WithoutBom)
    {
    }

    public BinaryRecordReader(Stream stream, Encoding encoding)
      : this(stream, encoding, false)
    {
    }

    public BinaryRecordReader(Stream stream, bool leaveOpen)
      : this(stream, CyotekEncoding.UTF8WithoutBom, leaveOpen)
    {
    }

    public BinaryRecordReader(Stream stream, Encoding encoding, bool leaveOpen)
    {
      this.Initialize(stream, encoding, leaveOpen);
    }

    public BinaryRecordReader(string path)
      : this(path, CyotekEncoding.UTF8WithoutBom)
    {
    }

    public BinaryRecordReader(string path, Encoding encoding)
    {
      Stream stream;

      // The file is opened with leaveOpen false, so disposing the reader closes it.
      stream = System.IO.File.OpenRead(path);
      this.Initialize(stream, encoding, false);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Maps the current code to a TypeCode; byte arrays and Guid report Object, and any other code,
    /// such as RecordEnd, reports Empty.
    /// </summary>
    public TypeCode Current
    {
      get { return this.GetTypeCode(); }
    }

    /// <summary>
    /// The header properties read the header on first use, so they can be queried before the first
    /// Read; Read checks _hasHeader and does not read the header a second time.
    /// </summary>
    public short FormatVersion
    {
      get
      {
        this.EnsureHeader();

        return _formatVersion;
      }
    }

    public string Signature
    {
      get
      {
        this.EnsureHeader();

        return _signature;
      }
    }

    public short Version
    {
      get
      {
        this.EnsureHeader();

        return _version;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Same as Dispose except that finalization is not suppressed.
    /// </summary>
    public void Close()
    {
      this.Dispose(true);
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public bool GetBoolean()
    {
      bool result;

      this.VerifyAndAdvanceBufferWithType(CodeSymbol.Boolean);
      // Any nonzero byte counts as true.
      result = _buffer[0] != 0;
      this.NextToken();

      return result;
    }

    public byte GetByte()
    {
      byte result;

      this.VerifyAndAdvanceBufferWithType(CodeSymbol.Byte);
      result = _buffer[0];
      this.NextToken();

      return result;
    }

    public byte[] GetByteArray()
    {
      byte[] result;
      int length;

      // The returned count is read with the prefix width of ByteArray, ShortByteArray or
      // TinyByteArray, and on seekable streams it has already been checked against the bytes left.
      length = this.LoadLengthPrefixedDataCore(CodeSymbol.ByteArray);

      if (length > 0)
      {
        // Bytes go straight from the stream into the result rather than through _buffer, so the
        // buffer never has to grow for byte arrays.
        result = new byte[length];

        if (_stream.Read(result, 0, length) != length)
        {
          throw new InvalidDataException("Read beyond end of stream loading byte array value");
        }
      }
      else
      {
        // A zero-length prefix yields an empty array, whereas GetString yields null.
        result = Array.Empty<byte>();
      }

      this.NextToken();

      return result;
    }

    public char GetChar()
    {
      // GetString returns null for a zero-length value, so an empty Char field comes back as '\0';
      // otherwise only the first character of the decoded text is kept.
      return this.GetString(CodeSymbol.Char)?[0] ?? '\0';
    }

    public DateTime GetDateTime()
    {
      DateTime result;

      this.VerifyAndAdvanceBufferWithType(CodeSymbol.DateTime);
      // The payload is eight little-endian bytes holding an Int64 that is passed to
      // DateTimeFactory.FromUnixMilliseconds.
      result = DateTimeFactory.FromUnixMilliseconds(LeBitConverter.ToInt64(_buffer, 0));
      this.NextToken();

      return result;
    }

    public double GetDouble()
    {
      double result;

      this.VerifyAndAdvanceBufferWithType(CodeSymbol.Double);
      result = LeBitConverter.ToDouble(_buffer, 0);
      this.NextToken();

      return result;
    }

    public Guid GetGuid()
    {
      Guid result;

      // Guid does not go through VerifyAndAdvanceBufferWithType; its 16 bytes are read into a
      // separate buffer that is allocated on first use.
      this.EnsureStarted();
      this.EnsureTokenType(CodeSymbol.Guid);

      if (_guidBuffer == null)
      {
        _guidBuffer = new byte[16];
      }

      if (_stream.Read(_guidBuffer, 0, 16) == 16)
      {
        result = new Guid(_guidBuffer);
      }
      else
      {
        throw new InvalidDataException("Unexpeccted end of stream loading guid value");
      }

      this.NextToken();

      return result;
    }

    public short GetInt16()
    {
      short result;

      this.VerifyAndAdvanceBufferWithType(CodeSymbol.Int16);
      result = LeBitConverter.ToInt16(_buffer, 0);
      this.NextToken();

      return result;
    }

    public int GetInt32()
    {
      int result;

      this.VerifyAndAdvanceBufferWithType(CodeSymbol.Int32);
      result = LeBitConverter.ToInt32(_buffer, 0);
      this.NextToken();

      return result;
    }

    public long GetInt64()
    {
      long result;

      this.VerifyAndAdvanceBufferWithType(CodeSymbol.Int64);
      result = LeBitConverter.ToInt64(_buffer, 0);
      this.NextToken();

      return result;
    }

    public float GetSingle()
    {
      float result;

      this.VerifyAndAdvanceBufferWithType(CodeSymbol.Single);
      result = LeBitConverter.ToSingle(_buffer, 0);
      this.NextToken();

      return result;
    }

    public string GetString()
    {
      return this.GetString(CodeSymbol.String);
    }

    /// <summary>
    /// Dispatches on the current code to the matching getter, which also advances. On RecordEnd or
    /// any other code with no getter it throws InvalidOperationException; Current returning Empty
    /// signals that case.
    /// </summary>
    public object GetValue()
    {
      object result;

      switch (_byteCode)
      {
        case CodeSymbol.Boolean:
          result = this.GetBoolean();
          break;
        case CodeSymbol.Byte:
          result = this.GetByte();
          break;
        case CodeSymbol.ByteArray:
        case CodeSymbol.ShortByteArray:
        case CodeSymbol.TinyByteArray:
          result = this.GetByteArray();
          break;
        case CodeSymbol.Char:
          result = this.GetChar();
          break;
        case CodeSymbol.Double:
          result = this.GetDouble();
          break;
        case CodeSymbol.Single:
          result = this.GetSingle();
          break;
        case CodeSymbol.Guid:
          result = this.GetGuid();
          break;
        case CodeSymbol.Int16:
          result = this.GetInt16();
          break;
        case CodeSymbol.Int32:
          result = this.GetInt32();
          break;
        case CodeSymbol.Int64:
          result = this.GetInt64();
          break;
        case CodeSymbol.String:
        case CodeSymbol.ShortString:
        case CodeSymbol.TinyString:
          result = this.GetString();
          break;
        case CodeSymbol.DateTime:
          result = this.GetDateTime();
          break;
        default:
          throw new InvalidOperationException();
      }

      return result;
    }

    public bool NextResult()
    {
      bool result;

      // Drains the remaining records of the current result set. When no header has been read yet,
      // the drain reads the header and walks through the whole first result set, so that set is
      // passed over.
      if (_inResult || !_hasHeader)
      {
        // just to be safe, it's possible Read() hasn't been called
        while (this.Read())
        {
        }
      }

      // Read leaves _byteCode on ResultEnd when a set closes, and the code after it decides
      // whether another set follows.
      if (_byteCode == CodeSymbol.ResultEnd)
      {
        this.NextToken();
        _inResult = _byteCode == CodeSymbol.ResultStart;
        result = _inResult;
      }
      else
      {
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Returns true when positioned on the first field of a record. Inside a record, any fields the
    /// caller did not read are skipped up to RecordEnd. The next code then opens a record, closes
    /// the result set (false, with NextResult able to continue) or ends the file.
    /// </summary>
    public bool Read()
    {
      bool result;

      if (!_eof)
      {
        if (!_hasHeader)
        {
          this.ReadHeader();
        }

        if (!_inResult)
        {
          // Outside a result set only ResultStart is accepted; any other code ends reading.
          this.NextToken();

          if (_byteCode == CodeSymbol.ResultStart)
          {
            _inResult = true;
          }
          else
          {
            _eof = true;
          }
        }
        else if (_inRecord)
        {
          // SkipCurrentValue returns false on RecordEnd, ResultEnd, end of stream or an
          // unrecognised code, so the loop stops on the record's closing code.
          while (this.SkipCurrentValue())
          {
            this.NextToken();
          }

          // The reader stays in the record only if the code sorts after RecordEnd and no later
          // than DateTime in CodeSymbol; stopping on RecordEnd gives false, so the block below
          // reads the next code.
          _inRecord = _byteCode > CodeSymbol.RecordEnd
                      && _byteCode <= CodeSymbol.DateTime;
        }

        if (_inResult && !_inRecord)
        {
          this.NextToken();

          if (_byteCode == CodeSymbol.RecordStart)
          {
            // start of record
            _inRecord = true;
            // Loads the first field's code so that Current and the Get methods can use it at once.
            this.NextToken();
          }
          else if (_byteCode == CodeSymbol.ResultEnd)
          {
            // end of results
            _inResult = false;
          }
          else
          {
            // end of file
            _eof = true;
          }
        }

        // Example: for ResultStart, RecordStart, Int32, RecordEnd, ResultEnd, the first call stops
        // on Int32 and returns true; the second skips the Int32 payload if it was unread, stops on
        // RecordEnd, reads ResultEnd and returns false.
        result = !_eof && _inRecord;
      }
      else
      {
        result = false;
      }

      return result;
    }

    public void TestVersion(string signature, short version)
    {
      this.EnsureHeader();

      // Only the first four characters, _headerLength / 2, are compared, and the format version
      // must be exactly 1.
      for (int i = 0; i < _headerLength / 2; i++)
      {
        if (_signature[i] != signature[i])
        {
          throw new InvalidDataException("Unexpected file content signature");
        }
      }

      if (_formatVersion != 1)
      {
        throw new InvalidDataException("Unexpected file format version");
      }
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        if (disposing)
        {
          // The stream is closed only when the reader was built with leaveOpen false; the buffers
          // are dropped either way.
          if (_stream != null && !_streamOwner)
          {
            _stream.Close();
          }

          _stream = null;
          _buffer = null;
          _guidBuffer = null;
        }

        _disposed = true;
      }
    }

    private void EnsureHeader()
    {
      if (!_hasHeader)
      {
        this.ReadHeader();
      }
    }

    private void EnsureStarted()
    {
      if (!_inRecord)
      {
        throw new InvalidOperationException("Reader not currently in a record");
      }
    }

    /// <summary>
    /// Only an exact match passes, so a ShortString code fails a check for String; this is why
    /// LoadLengthPrefixedDataCore substitutes the current code first.
    /// </summary>
    private void EnsureTokenType(CodeSymbol code)
    {
      if (_byteCode != code)
      {
        throw new InvalidOperationException(string.Format("Token type is not as expected. Whas {0}.", _byteCode));
      }
    }

    /// <summary>
    /// Reads length bytes into the start of _buffer with a single Read call and throws
    /// InvalidDataException if fewer arrive; callers make sure _buffer is large enough.
    /// </summary>
    private void EnsureHeader(int length)
    {
      if (_stream.Read(_buffer, 0, length) != length)
      {
        throw new InvalidDataException("Read beyond end of stream loading header");
      }
    }

    /// <summary>
    /// Grows _buffer before filling it, so text longer than 16 bytes can be decoded; for example, a
    /// length of 40 replaces the 16-byte array with a 40-byte one.
    /// </summary>
    private void EnsureLength(int length)
    {
      if (length > _buffer.Length)
      {
        _buffer = new byte[length];
      }

      this.EnsureHeader(length);
    }

    private TypeCode GetTypeCode()
    {
      TypeCode result;

      switch (_byteCode)
      {
        case CodeSymbol.Boolean:
          result = TypeCode.Boolean;
          break;
        case CodeSymbol.Byte:
          result = TypeCode.Byte;
          break;
        case CodeSymbol.ByteArray:
        case CodeSymbol.ShortByteArray:
        case CodeSymbol.TinyByteArray:
          result = TypeCode.Object;
          break;
        case CodeSymbol.Char:
          result = TypeCode.Char;
          break;
        case CodeSymbol.Double:
          result = TypeCode.Double;
          break;
        case CodeSymbol.Single:
          result = TypeCode.Single;
          break;
        case CodeSymbol.Guid:
          result = TypeCode.Object;
          break;
        case CodeSymbol.Int16:
          result = TypeCode.Int16;
          break;
        case CodeSymbol.Int32:
          result = TypeCode.Int32;
          break;
        case CodeSymbol.Int64:
          result = TypeCode.Int64;
          break;
        case CodeSymbol.String:
        case CodeSymbol.ShortString:
        case CodeSymbol.TinyString:
          result = TypeCode.String;
          break;
        case CodeSymbol.DateTime:
          result = TypeCode.DateTime;
          break;
        default:
          result = TypeCode.Empty;
          break;
      }

      return result;
    }

    private string GetString(CodeSymbol byteCode)
    {
      string result;
      int length;

      length = this.LoadLengthPrefixedDataCore(byteCode);

      if (length > 0)
      {
        this.EnsureLength(length);
        // Decoded with the encoding given to the constructor, which is UTF-8 without BOM by
        // default.
        result = _encoding.GetString(_buffer, 0, length);
      }
      else
      {
        // A zero-length prefix gives null rather than an empty string.
        result = null;
      }

      this.NextToken();

      return result;
    }

    /// <summary>
    /// Takes the generic String or ByteArray request and swaps in the Short or Tiny variant
    /// actually present. It then reads the prefix: one byte for String, ByteArray and Char, a
    /// little-endian Int16 for the Short forms and an Int32 for the Tiny forms. For example,
    /// ShortString prefix bytes 2C 01 give a length of 300.
    /// </summary>
    private int LoadLengthPrefixedDataCore(CodeSymbol code)
    {
      int result;

      if (code == CodeSymbol.String && (_byteCode == CodeSymbol.ShortString || _byteCode == CodeSymbol.TinyString))
      {
        code = _byteCode;
      }
      else if (code == CodeSymbol.ByteArray)
      {
        if (_byteCode == CodeSymbol.ShortByteArray || _byteCode == CodeSymbol.TinyByteArray)
        {
          code = _byteCode;
        }
      }

      this.VerifyAndAdvanceBufferWithType(code);

      if (code == CodeSymbol.String || code == CodeSymbol.ByteArray || code == CodeSymbol.Char)
      {
        result = _buffer[0];
      }
      else if (code == CodeSymbol.ShortString || code == CodeSymbol.ShortByteArray)
      {
        result = LeBitConverter.ToInt16(_buffer, 0);
      }
      else if (code == CodeSymbol.TinyString || code == CodeSymbol.TinyByteArray)
      {
        result = LeBitConverter.ToInt32(_buffer, 0);
      }
      else
      {
        throw new ArgumentOutOfRangeException("code", code, "Length based array expected, but found none");
      }

      this.ValidateLength(result);

      return result;
    }

    private void ValidateLength(int length)
    {
      // A negative length always fails; the upper bound is checked only on seekable streams,
      // against the bytes left after the prefix.
      if (length < 0 || (_stream.CanSeek && length > _stream.Length - _stream.Position))
      {
        throw new InvalidDataException("Length prefix is outside the bounds of the stream");
      }
    }

    /// <summary>
    /// Skips a payload. Seekable streams just move Position; other streams read and discard in
    /// chunks the size of _buffer, so 40 bytes with a 16-byte buffer are read as 16, 16 and 8.
    /// </summary>
    private void Seek(int length)
    {
      if (length < 0)
      {
        throw new InvalidDataException("Length prefix is outside the bounds of the stream");
      }

      if (_stream.CanSeek)
      {
        _stream.Position += length;
      }
      else
      {
        while (length > 0)
        {
          int count;

          count = Math.Min(length, _buffer.Length);
          this.EnsureHeader(count);
          length -= count;
        }
      }
    }

    private void Initialize(Stream stream, Encoding encoding, bool leaveOpen)
    {
      _stream = stream;
      _encoding = encoding;
      _streamOwner = leaveOpen;
      // Sixteen bytes hold the header and every fixed-width payload, the largest being a Guid.
      _buffer = new byte[16];
    }

    private void NextToken()
    {
      // End of stream becomes CodeSymbol.Unknown, which also sets _eof.
      _byteCode = (CodeSymbol)(_stream.Read(_buffer, 0, 1) == 1
                                ? _buffer[0]
                                : (int)CodeSymbol.Unknown);
      _eof = _byteCode == CodeSymbol.Unknown;
    }

    private void ReadHeader()
    {
      // The flag is set first, so the header is consumed only once, whether a property or Read
      // asks for it first.
      _hasHeader = true;
      _stream.Read(_buffer, 0, _headerLength);
      _signature = Encoding.ASCII.GetString(_buffer, 0, _headerLength / 2);
      _version = LeBitConverter.ToInt16(_buffer, _headerLength / 2);
      _formatVersion = LeBitConverter.ToInt16(_buffer, _headerLength - 2);
    }

    /// <summary>
    /// Moves past the payload of the current code and returns true to keep Read's skip loop going.
    /// Start codes have no payload; length-prefixed types read their prefix into _buffer and then
    /// skip that many bytes.
    /// </summary>
    private bool SkipCurrentValue()
    {
      bool result;

      switch (_byteCode)
      {
        case CodeSymbol.Unknown:
        case CodeSymbol.ResultEnd:
        case CodeSymbol.RecordEnd:
          result = false;
          break;
        case CodeSymbol.ResultStart:
        case CodeSymbol.RecordStart:
          result = true;
          break;
        case CodeSymbol.Boolean:
        case CodeSymbol.Byte:
          this.Seek(1);
          result = true;
          break;
        case CodeSymbol.ByteArray:
        case CodeSymbol.Char:
        case CodeSymbol.String:
          _stream.Read(_buffer, 0, 1);
          this.Seek(_buffer[0]);
          result = true;
          break;
        case CodeSymbol.ShortByteArray:
        case CodeSymbol.ShortString:
          _stream.Read(_buffer, 0, 2);
          this.Seek(LeBitConverter.ToInt16(_buffer, 0));
          result = true;
          break;
        case CodeSymbol.TinyByteArray:
        case CodeSymbol.TinyString:
          _stream.Read(_buffer, 0, 4);
          this.Seek(LeBitConverter.ToInt32(_buffer, 0));
          result = true;
          break;
        case CodeSymbol.Int16:
          this.Seek(2);
          result = true;
          break;
        case CodeSymbol.Single:
        case CodeSymbol.Int32:
          this.Seek(4);
          result = true;
          break;
        case CodeSymbol.Double:
        case CodeSymbol.Int64:
        case CodeSymbol.DateTime:
          this.Seek(8);
          result = true;
          break;
        case CodeSymbol.Guid:
          this.Seek(16);
          result = true;
          break;
        default:
          result = false;
          break;
      }

      return result;
    }

    /// <summary>
    /// Checks that the reader is in a record and that the code matches exactly, then reads the
    /// payload into _buffer. For fixed-width types this is the value itself; for strings and byte
    /// arrays it is only the length prefix, whose widths mirror SkipCurrentValue.
    /// </summary>
    private void VerifyAndAdvanceBufferWithType(CodeSymbol code)
    {
      int length;

      this.EnsureStarted();
      this.EnsureTokenType(code);

      switch (code)
      {
        case CodeSymbol.Boolean:
        case CodeSymbol.Byte:
        case CodeSymbol.ByteArray:
        case CodeSymbol.Char:
        case CodeSymbol.String:
          length = 1;
          break;
        case CodeSymbol.Int16:
        case CodeSymbol.ShortByteArray:
        case CodeSymbol.ShortString:
          length = 2;
          break;
        case CodeSymbol.Single:
        case CodeSymbol.Int32:
        case CodeSymbol.TinyByteArray:
        case CodeSymbol.TinyString:
          length = 4;
          break;
        case CodeSymbol.Double:
        case CodeSymbol.Int64:
        case CodeSymbol.DateTime:
          length = 8;
          break;
        case CodeSymbol.Guid:
          length = 16;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      this.EnsureHeader(length);
    }

    #endregion
  }
}
