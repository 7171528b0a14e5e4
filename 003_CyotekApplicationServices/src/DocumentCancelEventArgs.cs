using System;
using System.ComponentModel;
using Cyotek.ApplicationServices.Properties;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Represents the base cancellable event arguments for event that related to <see cref="IDocument" /> instances.
  /// </summary>
  public class DocumentCancelEventArgs : CancelEventArgs
  {
    #region Fields

    private IDocument _document;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentCancelEventArgs" /> class with the document for the operation.
    /// </summary>
    /// <param name="document">The document.</param>
    public DocumentCancelEventArgs(IDocument document)
      : this()
    {
      // A null document is refused here, so instances built through this constructor always carry
      // a document; the protected constructor skips this check.
      if (document == null)
      {
        throw new ArgumentException(Resources.DocumentCancelEventArgs_NullDocument);
      }

      this.Document = document;
    }

    /// <summary>
    /// For subclasses that assign Document themselves; Cancel starts false as in CancelEventArgs.
    /// </summary>
    protected DocumentCancelEventArgs()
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
