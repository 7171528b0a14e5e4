using System;
using System.IO;
using System.Text;
using Cyotek.Collections;
using Cyotek.Text;

namespace Cyotek.IO
{
    /// <summary>
    /// Provides an API to store data and recordsets in a space efficient binary format.
    /// </summary>
    public class BinaryRecordWriter : IDisposable
    {
        #region Constants

        /// <summary>
        /// Format version of the header layout itself, written after the caller's file version so
        /// readers can tell the two apart.
        /// </summary>
        private const short _headerVersion = 1;

        #endregion

        #region Instance Fields

        private BufferedWriter _writer;

        private bool _disposed;

        private Encoding _encoding;

        private bool _hasHeader;

        private bool _isInRecord;

        private bool _isInRecordset;
        private bool _leaveOpen;
        private Stream _stream;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryRecordWriter" /> class.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        public BinaryRecordWriter(Stream stream)
            : this(stream, CyotekEncoding.UTF8WithoutBom)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryRecordWriter" /> class.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="encoding">The encoding to use when working with text data.</param>
        public BinaryRecordWriter(Stream stream, Encoding encoding)
            : this(stream, encoding, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryRecordWriter" /> class.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="leaveOpen">
        /// true to leave the stream open after the <see cref="BinaryRecordWriter"/> object is disposed; otherwise, false.
        /// </param>
        public BinaryRecordWriter(Stream stream, bool leaveOpen)
            : this(stream, CyotekEncoding.UTF8WithoutBom, leaveOpen)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryRecordWriter" /> class.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="encoding">The encoding to use when working with text data.</param>
        /// <param name="leaveOpen">
        /// true to leave the stream open after the <see cref="BinaryRecordWriter"/> object is disposed; otherwise, false.
        /// </param>
        public BinaryRecordWriter(Stream stream, Encoding encoding, bool leaveOpen)
        {
            this.Initialize(stream, encoding, leaveOpen);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryRecordWriter" /> class.
        /// </summary>
        /// <param name="path">The file path to write to.</param>
        public BinaryRecordWriter(string path)
            : this(path, CyotekEncoding.UTF8WithoutBom)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryRecordWriter" /> class.
        /// </summary>
        /// <param name="path">The file path to write to.</param>
        /// <param name="encoding">The encoding to use when working with text data.</param>
        public BinaryRecordWriter(string path, Encoding encoding)
        {
            Stream stream;

            stream = System.IO.File.Create(path);

            this.Initialize(stream, encoding, false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Closes any open record and opens a record set if none is open, so records can be written
        /// without calling BeginRecordSet. That path still throws if no header has been written.
        /// </summary>
        public void BeginRecord()
        {
            this.EndOpenRecord();
            this.EnsureRecordSet();

            _writer.Write((byte)CodeSymbol.Record);

            _isInRecord = true;
        }

        /// <summary>
        /// A header must come first. Any open set, and its open record, is closed before the new
        /// set marker, so sets never nest.
        /// </summary>
        public void BeginRecordSet()
        {
            if (!_hasHeader)
            {
                throw new InvalidOperationException(StringLiterals.NoHeader);
            }

            this.EndOpenRecordSet();
            _writer.Write((byte)CodeSymbol.RecordSet);

            _isInRecordset = true;
        }

        public void Close()
        {
            this.Dispose(true);
        }

        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        public void EndRecord()
        {
            // Throws unless a record is open, so EndRecord without BeginRecord never writes a
            // stray marker.
            this.VerifyRecord();
            _writer.Write((byte)CodeSymbol.EndRecord);

            _isInRecord = false;
        }

        /// <summary>
        /// The open record is closed first, so its EndRecord marker always comes before
        /// EndRecordSet.
        /// </summary>
        public void EndRecordSet()
        {
            this.VerifyRecordSet();

            this.EndOpenRecord();

            _writer.Write((byte)CodeSymbol.EndRecordSet);

            _isInRecordset = false;
        }

        public void Flush()
        {
            _writer.Flush();
        }
        public void Write(byte value)
        {
            this.VerifyRecord();
            _writer.Write((byte)CodeSymbol.Byte);
            _writer.Write(value);
        }

        public void Write(bool value)
        {
            this.VerifyRecord();
            _writer.Write((byte)CodeSymbol.Boolean);
            _writer.Write((byte)(value ? 0x01 : 0x00));
        }

        public void Write(short value)
        {
            this.VerifyRecord();
            _writer.Write((byte)CodeSymbol.Int16);
            _writer.Write(value);
        }

        public void Write(int value)
        {
            this.VerifyRecord();
            _writer.Write((byte)CodeSymbol.Int32);
            _writer.Write(value);
        }

        public void Write(long value)
        {
            this.VerifyRecord();
            _writer.Write((byte)CodeSymbol.Int64);
            _writer.Write(value);
        }

        public void Write(float value)
        {
            this.VerifyRecord();
            _writer.Write((byte)CodeSymbol.Single);
            _writer.Write(value);
        }

        public void Write(double value)
        {
            this.VerifyRecord();
            _writer.Write((byte)CodeSymbol.Double);
            _writer.Write(value);
        }

        /// <summary>
        /// A char is stored as an encoded string under the Char tag, so its byte length depends on
        /// the encoding. In UTF-8 that is one to three bytes.
        /// </summary>
        public void Write(char value)
        {
            this.VerifyRecord();
            this.WriteString(value.ToString(), CodeSymbol.Char);
        }

        public void Write(DateTime value)
        {
            this.VerifyRecord();
            _writer.Write((byte)CodeSymbol.DateTime);
            _writer.Write(value);
        }

        public void Write(Guid value)
        {
            this.VerifyRecord();
            _writer.Write((byte)CodeSymbol.Guid);
            // A Guid is written as its 16 raw bytes with no length prefix.
            _writer.Write(value.ToByteArray());
        }

        public void Write(byte[] value)
        {
            this.VerifyRecord();
            // Null is written exactly like an empty array: the tag followed by a single zero
            // length byte.
            this.WriteBytes(value ?? Array.Empty<byte>(), CodeSymbol.Binary);
        }

        public void Write(string value)
        {
            this.VerifyRecord();
            this.WriteString(value, CodeSymbol.String);
        }

        /// <summary>
        /// Writes the file header.
        /// </summary>
        /// <param name="signature">The 4 character signature to use for the file type.</param>
        /// <param name="version">The version for this file.</param>
        public void WriteHeader(string signature, short version)
        {
            if (_hasHeader)
            {
                throw new InvalidOperationException(StringLiterals.HasHeader);
            }

            // Exactly four characters are required. Each is cast to a byte, so characters above
            // 0xFF lose their high bits.
            ArgumentGuard.RequireIntInRange(signature.Length, 4, 4, nameof(signature), StringLiterals.SignatureMustBeFourCharacters);

            for (int i = 0; i < 4; i++)
            {
                _writer.Write((byte)signature[i]);
            }

            // Header layout is four signature bytes, then the caller's version, then the header
            // format version, with both versions as little-endian shorts.
            _writer.Write(version);
            _writer.Write(_headerVersion);

            _hasHeader = true;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="BinaryRecordWriter" /> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Order matters here. The open record and set are closed first, and EndFile is
                    // written only if a header exists. The buffer is flushed before the stream is
                    // closed so no buffered bytes are lost.
                    this.EndOpenRecord();
                    this.EndOpenRecordSet();

                    if (_hasHeader)
                    {
                        _writer.Write((byte)CodeSymbol.EndFile);
                    }

                    this.Flush();

                    // With leaveOpen the caller keeps ownership of the stream and must close it.
                    if (!_leaveOpen)
                    {
                        _stream.Close();
                    }

                    _stream = null;
                }

                _disposed = true;
            }
        }

        private void EndOpenRecord()
        {
            if (_isInRecord)
            {
                this.EndRecord();
            }
        }

        private void EndOpenRecordSet()
        {
            this.EndOpenRecord();

            if (_isInRecordset)
            {
                this.EndRecordSet();
            }
        }

        private void EnsureRecordSet()
        {
            if (!_isInRecordset)
            {
                this.BeginRecordSet();
            }
        }

        private void Initialize(Stream stream, Encoding encoding, bool leaveOpen)
        {
            _stream = stream;
            _encoding = encoding;
            _leaveOpen = leaveOpen;
            _writer = new BufferedWriter(stream);
        }

        private void VerifyRecord()
        {
            if (!_isInRecord)
            {
                throw new InvalidOperationException(StringLiterals.NotInRecord);
            }
        }

        private void VerifyRecordSet()
        {
            if (!_isInRecordset)
            {
                throw new InvalidOperationException(StringLiterals.NotInRecordSet);
            }
        }

        /// <summary>
        /// The tag chooses the width of the length prefix. For example, 200 bytes gives the base
        /// tag and a 1-byte length, 300 bytes gives tag+1 and a 2-byte length, and 40000 bytes
        /// gives tag+2 and a 4-byte length. This relies on the String and Binary tags having their
        /// wider variants at +1 and +2. Other tags, such as Char, keep the 1-byte length.
        /// </summary>
        private void WriteBytes(byte[] value, CodeSymbol type)
        {
            int length;

            length = value.Length;

            if (type == CodeSymbol.String || type == CodeSymbol.Binary)
            {
                if (length > short.MaxValue)
                {
                    type = (CodeSymbol)((byte)type + 2);
                }
                else if (length > byte.MaxValue)
                {
                    type = (CodeSymbol)((byte)type + 1);
                }
            }

            _writer.Write((byte)type);

            if (value != null && value.Length > 0)
            {
                if (length > short.MaxValue)
                {
                    _writer.Write(length);
                }
                else if (length > byte.MaxValue)
                {
                    _writer.Write((short)length);
                }
                else
                {
                    _writer.Write((byte)length);
                }

                _writer.Write(value);
            }
            else
            {
                // Empty data is the tag followed by one zero byte, with no payload.
                _writer.Write((byte)0x00);
            }
        }

        private void WriteString(string value, CodeSymbol type)
        {
            byte[] bytes;

            // Null and empty strings both encode as zero bytes, so a reader cannot tell them
            // apart.
            bytes = !string.IsNullOrEmpty(value) ? _encoding.GetBytes(value) : Array.Empty<byte>();

            this.WriteBytes(bytes, type);
        }

        #endregion
    }
}
