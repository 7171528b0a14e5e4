using System;
using System.IO;
using Cyotek.Collections;

namespace Cyotek.IO
{
    /// <summary>
    /// Provides a buffered stream writer, optimized for writing little-endian data.
    /// </summary>
    internal sealed class BufferedWriter : IDisposable
    {
        #region Instance Fields

        /// <summary>
        /// The data containing values still to be written to the stream.
        /// </summary>
        private byte[] _data;

        /// <summary>
        /// The number of bytes in the data which have still to written.
        /// </summary>
        private int _count;

        /// <summary>
        /// True if this instance has been disposed; otherwise, false.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// The read/write stream.
        /// </summary>
        private Stream _stream;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BufferedWriter" /> class.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        public BufferedWriter(Stream stream)
            : this(stream, 4096)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BufferedWriter" /> class.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="size">The size of the internal byte buffer</param>
        public BufferedWriter(Stream stream, int size)
        {
            // The stream must be non-null and writable, and the buffer must hold at least one
            // byte.
            ArgumentGuard.RequireNotNull(stream, nameof(stream));
            ArgumentGuard.RequireWritable(stream, nameof(stream));
            ArgumentGuard.RequireIntInRange(size, 1, int.MaxValue, nameof(size), nameof(stream));

            _stream = stream;
            _data = new byte[size];
        }

        #endregion

        #region Methods

        /// <summary>
        /// Releases all resources used by this <see cref="BufferedWriter" />.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Flushes any unwritten data to the stream.
        /// </summary>
        public void Flush()
        {
            // Nothing is written or flushed to the stream when no bytes are pending.
            if (_count > 0)
            {
                this.WriteBuffer();
                _stream.Flush();
            }
        }

        /// <summary>
        /// Writes the byte array to the write buffer.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public void Write(byte[] value)
        {
            this.VerifyBuffer(value.Length);

            if (_data.Length + _count > value.Length)
            {
                value.CopyTo(_data, _count);
                _count += value.Length;
            }
            else
            {
                int readTotal;
                int remainingBytes;
                int copyCount;

                // Buffer manually if the buffer would overflow.

                this.WriteBuffer();

                readTotal = 0;
                remainingBytes = _data.Length;

                while (remainingBytes > 0)
                {
                    Array.Copy(value, readTotal, _data, 0, remainingBytes);

                    _count = remainingBytes;

                    this.WriteBuffer();

                    readTotal += remainingBytes;

                    copyCount = value.Length - readTotal;

                    if (copyCount < remainingBytes)
                    {
                        remainingBytes = copyCount;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a one-byte unsigned integer to the write buffer.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public void Write(byte value)
        {
            // VerifyBuffer has already made room, so the index is always inside the buffer.
            this.VerifyBuffer(1);

            _data[_count] = value;

            _count++;
        }

        /// <summary>
        /// Writes a four-byte signed integer to the write buffer.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public void Write(int value)
        {
            this.VerifyBuffer(4);

            LeBitConverter.PutInt32(value, _data, _count);

            _count += 4;
        }

        /// <summary>
        /// Writes a four-byte single-precision IEEE floating point value to the write buffer.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public void Write(float value)
        {
            this.VerifyBuffer(4);

            LeBitConverter.PutSingle(value, _data, _count);

            _count += 4;
        }

        /// <summary>
        /// Writes an eight-byte double-precision IEEE floating point value to the write buffer.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public void Write(double value)
        {
            this.VerifyBuffer(8);

            LeBitConverter.PutDouble(value, _data, _count);

            _count += 8;
        }

        /// <summary>
        /// Writes a two-byte signed integer to the write buffer.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public void Write(short value)
        {
            this.VerifyBuffer(2);

            LeBitConverter.PutInt16(value, _data, _count);

            _count += 2;
        }

        /// <summary>
        /// Writes an eight-byte signed integer to the write buffer.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public void Write(long value)
        {
            this.VerifyBuffer(8);

            LeBitConverter.PutInt64(value, _data, _count);

            _count += 8;
        }

        public void Write(DateTime value)
        {
            long milliseconds;

            this.VerifyBuffer(8);

            // Stored as Unix milliseconds in 8 bytes, so precision below a millisecond is lost.
            milliseconds = value.ToUnixMilliseconds();
            LeBitConverter.PutInt64(milliseconds, _data, _count);

            _count += 8;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="BufferedWriter" /> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Pending bytes are written, but the stream is only released, not closed. The
                    // owner closes it.
                    this.Flush();
                    _stream = null;
                    _data = null;
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Checks if a write would cause an overflow.
        /// </summary>
        /// <param name="size">The size of the value to write.</param>
        private void VerifyBuffer(int size)
        {
            // Flushes when the free space is less than or equal to the size, so the buffer is
            // never filled exactly. For example, in a 4096-byte buffer with 4092 used, a 4-byte
            // int write flushes first.
            if (_data.Length - _count <= size)
            {
                this.WriteBuffer();
            }
        }

        /// <summary>
        /// Writes the contents of the internal buffer to the stream.
        /// </summary>
        private void WriteBuffer()
        {
            // Resetting the count after the write keeps pending data from being written twice.
            if (_count > 0)
            {
                _stream.Write(_data, 0, _count);
                _count = 0;
            }
        }

        #endregion
    }
}
