using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// The exception that is thrown when an exception specific to a document occurs.
  /// </summary>
  [Serializable]
  public class DocumentException : Exception
  {
    #region  Fields

    /// <summary>
    /// Only the base Exception state is restored by the serialization constructor, so this field is
    /// null on a deserialized instance, just as it is after the constructors that take no document.
    /// </summary>
    private IDocument _document;

    #endregion

    #region Constructors

    /// <overloads>
    /// Initializes a new instance of the <see cref="DocumentException"/> class.
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentException"/> class.
    /// </summary>
    public DocumentException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref='DocumentException'/> class with a specified error message.
    /// </summary>
    /// <param name="message">A <see cref="string"/> that describes the error.</param>
    public DocumentException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref='DocumentException'/> class with a specified
    /// error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception.</param>
    public DocumentException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentException"/> class.
    /// </summary>
    /// <param name="document">The document.</param>
    public DocumentException(IDocument document)
      : this(document, Resources.Strings.Exception_DocumentIsInvalid)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentException"/> class.
    /// </summary>
    /// <param name="document">The document.</param>
    /// <param name="message">The message that describes the error..</param>
    public DocumentException(IDocument document, string message)
      : base(message)
    {
      // A null document is stored as is. The message comes from the caller, not from the document.
      this.Document = document;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentException"/> class with serialized data.
    /// </summary>
    /// <param name="info">info</param>
    /// <param name="context">context</param>
    /// <exception cref="ArgumentNullException">The <paramref name="info"/> parameter is null.</exception>
    /// <exception cref="SerializationException">The class name is null or <see cref="Exception.HResult"/> is zero (0).</exception>
    protected DocumentException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the document.
    /// </summary>
    /// <value>
    /// The document.
    /// </value>
    public IDocument Document
    {
      get { return this._document; }
      // Protected so derived exceptions can assign or replace the document; other code can only
      // read it.
      protected set { this._document = value; }
    }

    #endregion
  }
}
