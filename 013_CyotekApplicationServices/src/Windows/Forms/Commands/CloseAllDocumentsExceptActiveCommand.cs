/*
 * Closes every open document except the active one, and prompts the user about any unsaved
 * changes.
 */
using System.Collections.Generic;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class CloseAllDocumentsExceptActiveCommand : WindowComponentCommand
  {
    #region  Constructors

    public CloseAllDocumentsExceptActiveCommand(IApplication application)
      : base(application, "CloseAllDocumentsExceptActiveCommand_Text", WindowType.Document)
    {
      this.Accelerator = 'a';
    }

    #endregion

    #region  Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      List<IDocument> documents;
      IDocument activeDocument;

      base.Execute(source, arguments);

      // The other documents are gathered into a separate list first, so Close is given a fixed set
      // and is not called while Documents is being enumerated.
      documents = new List<IDocument>();
      activeDocument = this.Application.ActiveDocument;
      foreach (IDocument document in this.Application.Documents)
      {
        // This is a reference comparison. If ActiveDocument is null, no document matches it and
        // every open document is closed.
        if (document != activeDocument)
        {
          documents.Add(document);
        }
      }

      this.Application.Documents.Close(documents, SaveChanges.Prompt);
    }

    #endregion
  }
}
