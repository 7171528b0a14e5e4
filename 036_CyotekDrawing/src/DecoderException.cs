using System;
using System.IO;
using System.Runtime.Serialization;

namespace Cyotek.Drawing
{
  /// <summary>
  /// An exception relating to the decoding of an animated GIF.
  /// </summary>
  [Serializable]
  public class DecoderException : IOException
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DecoderException"/> class.
    /// </summary>
    public DecoderException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DecoderException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public DecoderException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DecoderException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The inner exception that caused this exception.</param>
    public DecoderException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DecoderException"/> class.
    /// </summary>
    /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
    protected DecoderException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    #endregion
  }
}
