/*
 * Keeps at most one spare byte array per thread. Rent hands the spare out when both the request
 * and the spare fit, and otherwise allocates a new array. Return stores any array of up to 16384
 * bytes, replacing whatever spare was held.
 */
using System;

namespace Cyotek
{
  internal static class BufferPool
  {
    #region Constants

    private const int _maxPoolSize = 16384;

    #endregion

    #region Fields

    [ThreadStatic]
    private static byte[] _buffer;

    #endregion

    #region Static Methods

    public static byte[] Rent(int size)
    {
      byte[] result = null;
      const int maxSize = 16 * 1024;

      if (size <= maxSize)
      {
        if (_buffer != null)
        {
          byte[] buffer = _buffer;

          // The result can be longer than size: Rent(100) after a 4096-byte array was returned
          // gets that 4096-byte array.
          if (size <= buffer.Length)
          {
            result = buffer;
            _buffer = null;
          }
        }
      }

      if (result == null)
      {
        result = new byte[size];
      }

      return result;
    }

    public static void Return(byte[] buffer)
    {
      if (buffer.Length <= _maxPoolSize)
      {
        _buffer = buffer;
      }
    }
    #endregion
  }
}
