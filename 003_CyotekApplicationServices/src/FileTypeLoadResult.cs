using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Represents the result of a file type load operation
  /// </summary>
  public sealed class FileTypeLoadResult
  {
    #region  Fields

    /// <summary>
    /// This class stores and returns the context without inspecting it. It is null unless an
    /// overload or the setter supplies it.
    /// </summary>
    private object _context;

    private IDocument _document;

    /// <summary>
    /// Stays Guid.Empty unless the (result, documentType, context) overload or the setter assigns
    /// it. No overload sets both a document and a type.
    /// </summary>
    private Guid _documentType;

    /// <summary>
    /// The parameterless constructor leaves this at default(OpenFileResult); every other overload
    /// assigns it.
    /// </summary>
    private OpenFileResult _result;

    #endregion

    #region Constructors

    /// <overloads>
    /// Initializes a new instance of the <see cref="FileTypeLoadResult"/> class.
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="FileTypeLoadResult"/> class.
    /// </summary>
    public FileTypeLoadResult()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileTypeLoadResult"/> class.
    /// </summary>
    /// <param name="result">The result.</param>
    public FileTypeLoadResult(OpenFileResult result)
      : this(result, (IDocument)null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileTypeLoadResult"/> class.
    /// </summary>
    /// <param name="result">The result.</param>
    /// <param name="context">The context.</param>
    public FileTypeLoadResult(OpenFileResult result, object context)
      : this(result, (IDocument)null, context)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileTypeLoadResult"/> class.
    /// </summary>
    /// <param name="result">The result.</param>
    /// <param name="documentType">Type of the document.</param>
    /// <param name="context">The context.</param>
    public FileTypeLoadResult(OpenFileResult result, Guid documentType, object context)
      : this(result, (IDocument)null, context)
    {
      // Runs after the chained constructor, so Result and Context are already set and Document is
      // null.
      this.DocumentType = documentType;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileTypeLoadResult"/> class.
    /// </summary>
    /// <param name="result">The result.</param>
    /// <param name="document">The document.</param>
    public FileTypeLoadResult(OpenFileResult result, IDocument document)
      : this(result, document, (object)null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileTypeLoadResult"/> class.
    /// </summary>
    /// <param name="result">The result.</param>
    /// <param name="document">The document.</param>
    /// <param name="context">The context.</param>
    public FileTypeLoadResult(OpenFileResult result, IDocument document, object context)
      : this()
    {
      // All overloads end here. Values are stored without validation, so a null document is
      // accepted with any Result. Every property has a public setter, so the object can change
      // after construction, and no locking is done.
      this.Document = document;
      this.Result = result;
      this.Context = context;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the context.
    /// </summary>
    /// <value>
    /// The context.
    /// </value>
    public object Context
    {
      get { return this._context; }
      set { this._context = value; }
    }

    /// <summary>
    /// Gets or sets the document.
    /// </summary>
    /// <value>
    /// The document.
    /// </value>
    public IDocument Document
    {
      get { return this._document; }
      set { this._document = value; }
    }

    /// <summary>
    /// Gets or sets the type of the document.
    /// </summary>
    /// <value>
    /// The type of the document.
    /// </value>
    public Guid DocumentType
    {
      get { return this._documentType; }
      set { this._documentType = value; }
    }

    /// <summary>
    /// Gets or sets the result.
    /// </summary>
    /// <value>
    /// The result.
    /// </value>
    public OpenFileResult Result
    {
      get { return this._result; }
      set { this._result = value; }
    }

    #endregion
  }
}
