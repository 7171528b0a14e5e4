// Stand-in for the outside text editor control's document types, written from their callers: the document
// is the editor's text with the chosen highlighting and its folds.

using System;
using Cyotek.Windows.Forms.TextEditor.Folding;
using Cyotek.Windows.Forms.TextEditor.Highlighting;

namespace Cyotek.Windows.Forms.TextEditor.Document
{
  public class DefaultDocument
  {
    #region Fields

    private readonly TextEditorControl _owner;

    #endregion

    #region Constructors

    public DefaultDocument(TextEditorControl owner)
    {
      _owner = owner;
      this.FoldingManager = new FoldingManager(this);
      this.HighlightingStrategy = HighlightingManager.Manager.DefaultHighlighting;
    }

    #endregion

    #region Properties

    public FoldingManager FoldingManager { get; }

    public IHighlightingStrategy HighlightingStrategy { get; set; }

    public string TextContent => _owner.Text;

    #endregion
  }

  public class DocumentEventArgs : EventArgs
  {
    #region Constructors

    public DocumentEventArgs(DefaultDocument document)
    {
      this.Document = document;
    }

    #endregion

    #region Properties

    public DefaultDocument Document { get; }

    #endregion
  }
}
