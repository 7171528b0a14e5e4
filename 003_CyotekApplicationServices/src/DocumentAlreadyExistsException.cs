using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// The exception that is thrown when attempting to add a document that already
  /// exists
  /// </summary>
  [Serializable]
  public class DocumentAlreadyExistsException : DocumentException
  {
    #region  Constructors

    /// <overloads>
    /// Initializes a new instance of the <see cref="DocumentAlreadyExistsException"/> class.
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentAlreadyExistsException"/> class.
    /// </summary>
    public DocumentAlreadyExistsException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentAlreadyExistsException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public DocumentAlreadyExistsException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentAlreadyExistsException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception.</param>
    /// <overloads>
    /// Initializes a new instance of the <see cref="DocumentAlreadyExistsException"/> class.
    /// </overloads>
    public DocumentAlreadyExistsException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentAlreadyExistsException"/> class.
    /// </summary>
    /// <param name="document">The document.</param>
    public DocumentAlreadyExistsException(IDocument document)
      : this(document, string.Format(Resources.Strings.Exception_DocumentAlreadyExists, document.FullPath))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentAlreadyExistsException"/> class.
    /// </summary>
    /// <param name="document">The document.</param>
    /// <param name="message">The message that describes the error.</param>
    public DocumentAlreadyExistsException(IDocument document, string message)
      : base(document, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentAlreadyExistsException"/> class with serialized data.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected DocumentAlreadyExistsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
    }

    #endregion
  }
}
