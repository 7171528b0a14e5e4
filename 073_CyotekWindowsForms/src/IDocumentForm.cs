namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines the elements of a form that edits a document.
  /// </summary>
  /// <seealso cref="IDirty" />
  public interface IDocumentForm : IDirty
  {
    #region Properties

    /// <summary>
    /// Gets or sets the name of the document file.
    /// </summary>
    /// <value>The name of the file.</value>
    string FileName { get; set; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Creates a new document.
    /// </summary>
    void NewFile();

    /// <summary>
    /// Opens the specified file.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    void OpenFile(string fileName);

    /// <summary>
    /// Saves the document to the specified file.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    void SaveFile(string fileName);

    #endregion Methods
  }
}
