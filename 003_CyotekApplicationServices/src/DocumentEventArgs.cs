namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Represents the base event arguments for event that related to <see cref="IDocument" /> instances.
  /// </summary>
  public class DocumentEventArgs : ApplicationServicesEventArgs
  {
    #region Fields

    private IDocument _document;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentEventArgs" /> class.
    /// </summary>
    /// <param name="document">The document.</param>
    public DocumentEventArgs(IDocument document)
      : this()
    {
      // No null check: a null document is accepted and returned by Document as it was given.
      _document = document;
    }

    /// <summary>
    /// For subclasses that assign Document through the protected setter.
    /// </summary>
    protected DocumentEventArgs()
    {
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets the associated document.
    /// </summary>
    /// <value>The document.</value>
    public IDocument Document
    {
      get { return _document; }
      protected set { _document = value; }
    }

    #endregion
  }
}
