namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides data for the change of active document events
  /// </summary>
  public class ActiveDocumentChangedEventArgs : DocumentEventArgs
  {
    #region Fields

    private IDocument _previousDocument;

    #endregion

    #region Constructors

    /// <summary>
    /// Either document may be null; unlike the cancellable document arguments, neither value is
    /// checked here.
    /// </summary>
    public ActiveDocumentChangedEventArgs(IDocument document, IDocument previousDocument)
      : base(document)
    {
      this.PreviousDocument = previousDocument;
    }

    /// <summary>
    /// For subclasses that assign Document and PreviousDocument through the protected setters.
    /// </summary>
    protected ActiveDocumentChangedEventArgs()
    {
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets the previous document.
    /// </summary>
    /// <value>The previous document.</value>
    public IDocument PreviousDocument
    {
      get { return _previousDocument; }
      protected set { _previousDocument = value; }
    }

    #endregion
  }
}
