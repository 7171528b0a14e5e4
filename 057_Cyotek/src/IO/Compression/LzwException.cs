/*
 * Exception thrown by the LZW decompressor for bad headers and corrupt code streams, with the
 * usual constructors, including the serialization constructor that goes with the Serializable
 * attribute.
 */
using System;
using System.Runtime.Serialization;

namespace Cyotek.IO.Compression
{
  [Serializable]
  internal class LzwException : Exception
  {
    #region Constructors

    public LzwException()
    {
    }

    public LzwException(String p_sMessage)
        : base(p_sMessage)
    {
    }

    public LzwException(String p_sMessage, Exception p_oInnerException)
        : base(p_sMessage, p_oInnerException)
    {
    }

    protected LzwException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
  }
}
