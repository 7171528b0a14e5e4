using System;
using Cyotek.ApplicationServices.Properties;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Represents the cancellable event arguments for document closing events
  /// </summary>
  public class DocumentClosingCancelEventArgs : SaveChangesEventArgs
  {
    #region Fields

    /// <summary>
    /// This class keeps its own document field because it derives from SaveChangesEventArgs rather
    /// than from DocumentCancelEventArgs.
    /// </summary>
    private IDocument _document;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentClosingCancelEventArgs" /> class using the specified values.
    /// </summary>
    /// <param name="document">The document.</param>
    /// <param name="saveChanges">The save changes action.</param>
    public DocumentClosingCancelEventArgs(IDocument document, SaveChanges saveChanges)
      : this()
    {
      // Null documents are refused with the same message resource used by DocumentCancelEventArgs.
      if (document == null)
      {
        throw new ArgumentException(Resources.DocumentCancelEventArgs_NullDocument);
      }

      this.Document = document;
      // The save changes value is stored without validation.
      this.SaveChanges = saveChanges;
    }

    protected DocumentClosingCancelEventArgs()
    {
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets the document.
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
