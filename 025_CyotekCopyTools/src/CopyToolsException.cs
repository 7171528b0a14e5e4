namespace Cyotek.CopyTools
{
  using System;

  /// <summary>
  /// Represents an exception which occurs during a copy operation.
  /// </summary>
  [Serializable]
  public class CopyToolsException : Exception
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CopyToolsException"/> class.
    /// </summary>
    public CopyToolsException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CopyToolsException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public CopyToolsException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CopyToolsException" /> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="innerException">The exception that is the cause of the current exception.</param>
    public CopyToolsException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    #endregion
  }
}
