namespace Cyotek
{
  /// <summary>
  /// Converts base data types to and from arrays of bytes using a little endian representation.
  /// </summary>
  /// <remarks>.NET uses a little endian representation natively, so we call this class <c>Le</c>BitConverter.</remarks>
  public static class LeBitConverter
  {
    #region Methods

    /// <summary>
    /// Converts a float-point number to its little-endian binary representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="buffer">An array of bytes to receive the converted value.</param>
    /// <param name="offset">The offset into the destination <paramref name="buffer" /> to begin writing at.</param>
    public static unsafe void PutDouble(double value, byte[] buffer, int offset)
    {
      // Reinterprets the IEEE 754 bits of the double as a long without any numeric conversion,
      // then writes those bits as little-endian.
      PutInt64(*((long*)&value), buffer, offset);
    }

    /// <summary>
    /// Converts a Int16 to its little-endian binary representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="buffer">An array of bytes to receive the converted value.</param>
    /// <param name="offset">The offset into the destination <paramref name="buffer" /> to begin writing at.</param>
    public static void PutInt16(short value, byte[] buffer, int offset)
    {
      // Writes two bytes, the low byte at offset. The buffer must hold offset + 2 bytes, or
      // indexing throws.
      buffer[offset + 1] = (byte)((value & 0xFF00) >> 8);
      buffer[offset] = (byte)(value & 0xFF);
    }

    /// <summary>
    /// Converts a Int32 to its little-endian binary representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="buffer">An array of bytes to receive the converted value.</param>
    /// <param name="offset">The offset into the destination <paramref name="buffer" /> to begin writing at.</param>
    public static void PutInt32(int value, byte[] buffer, int offset)
    {
      // The mask constant is a uint here, so the int value is promoted to long before masking, and
      // the shift still isolates the top byte. For example, 0x12345678 is written as the bytes 78
      // 56 34 12.
      buffer[offset + 3] = (byte)((value & 0xFF000000) >> 24);
      buffer[offset + 2] = (byte)((value & 0x00FF0000) >> 16);
      buffer[offset + 1] = (byte)((value & 0x0000FF00) >> 8);
      buffer[offset] = (byte)(value & 0x000000FF);
    }

    /// <summary>
    /// Converts a Int64 to its little-endian binary representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="buffer">An array of bytes to receive the converted value.</param>
    /// <param name="offset">The offset into the destination <paramref name="buffer" /> to begin writing at.</param>
    public static void PutInt64(long value, byte[] buffer, int offset)
    {
      // The top mask needs unchecked because it does not fit in a signed long. The arithmetic
      // shift on a negative value is safe here because the byte cast keeps only the low 8 bits.
      buffer[offset + 7] = (byte)((value & unchecked((long)0xFF00000000000000)) >> 56);
      buffer[offset + 6] = (byte)((value & 0x00FF000000000000) >> 48);
      buffer[offset + 5] = (byte)((value & 0x0000FF0000000000) >> 40);
      buffer[offset + 4] = (byte)((value & 0x000000FF00000000) >> 32);
      buffer[offset + 3] = (byte)((value & 0x00000000FF000000) >> 24);
      buffer[offset + 2] = (byte)((value & 0x0000000000FF0000) >> 16);
      buffer[offset + 1] = (byte)((value & 0x000000000000FF00) >> 8);
      buffer[offset] = (byte)(value & 0x00000000000000FF);
    }

    /// <summary>
    /// Converts a float-point number to its little-endian binary representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="buffer">An array of bytes to receive the converted value.</param>
    /// <param name="offset">The offset into the destination <paramref name="buffer" /> to begin writing at.</param>
    public static unsafe void PutSingle(float value, byte[] buffer, int offset)
    {
      PutInt32(*((int*)&value), buffer, offset);
    }

    /// <summary>
    /// Converts the specified array of bytes to a double assuming it contains a little-endian representation.
    /// </summary>
    /// <param name="buffer">The bytes to convert.</param>
    /// <param name="offset">The offset into the <see paramref="buffer" /> to begin reading from.</param>
    /// <returns>A double-precision floating point number whose binary representation is equivalent to the bytes contained in <see paramref="buffer" />.</returns>
    public static unsafe double ToDouble(byte[] buffer, int offset)
    {
      long value;

      value = ToInt64(buffer, offset);

      return *((double*)&value);
    }

    /// <summary>
    /// Converts the specified array of bytes to a short assuming it contains a little-endian representation.
    /// </summary>
    /// <param name="buffer">The bytes to convert.</param>
    /// <param name="offset">The offset into the <see paramref="buffer" /> to begin reading from.</param>
    /// <returns>A 16-bit signed integer whose binary representation is equivalent to the bytes contained in <see paramref="buffer" />.</returns>
    public static short ToInt16(byte[] buffer, int offset)
    {
      int value;

      // Reads two bytes starting at offset. The cast to short restores the sign, so the bytes FF
      // FF give -1.
      value = buffer[offset] | (buffer[offset + 1] << 8);

      return (short)value;
    }

    /// <summary>
    /// Converts the specified array of bytes to a integer assuming it contains a little-endian representation.
    /// </summary>
    /// <param name="buffer">The bytes to convert.</param>
    /// <param name="offset">The offset into the <see paramref="buffer" /> to begin reading from.</param>
    /// <returns>A 32-bit signed integer whose binary representation is equivalent to the bytes contained in <see paramref="buffer" />.</returns>
    public static int ToInt32(byte[] buffer, int offset)
    {
      int result;

      // The shift by 24 can set the sign bit, so the result may be negative, matching the signed
      // value that PutInt32 wrote.
      result = buffer[offset] |
               (buffer[offset + 1] << 8) |
               (buffer[offset + 2] << 16) |
               (buffer[offset + 3] << 24);

      return result;
    }

    /// <summary>
    /// Converts the specified array of bytes to a long assuming it contains a little-endian representation.
    /// </summary>
    /// <param name="buffer">The bytes to convert.</param>
    /// <param name="offset">The offset into the <see paramref="buffer" /> to begin reading from.</param>
    /// <returns>A 64-bit signed integer whose binary representation is equivalent to the bytes contained in <see paramref="buffer" />.</returns>
    public static long ToInt64(byte[] buffer, int offset)
    {
      int loword;
      int hiword;

      loword = ToInt32(buffer, offset);
      hiword = ToInt32(buffer, offset + 4);

      // The low word must be widened through uint. Otherwise its sign extension would set every
      // bit of the high half whenever bit 31 is set.
      return ((uint)loword | ((long)hiword << 32));
    }

    /// <summary>
    /// Converts the specified array of bytes to a float assuming it contains a little-endian representation.
    /// </summary>
    /// <param name="buffer">The bytes to convert.</param>
    /// <param name="offset">The offset into the <see paramref="buffer" /> to begin reading from.</param>
    /// <returns>A single-precision floating point number whose binary representation is equivalent to the bytes contained in <see paramref="buffer" />.</returns>
    public static unsafe float ToSingle(byte[] buffer, int offset)
    {
      int value;

      value = ToInt32(buffer, offset);

      return *((float*)&value);
    }

    #endregion
  }
}
