/*
 * Creates a new document from the registered document definitions that are marked user-creatable.
 * Execute filters the registry, then shows a message when none qualify, creates the single one
 * directly, or lets the user choose from a selection dialog when there are several. CreateDocument
 * either adds a document by type id or, when the definition names a designer type, instantiates
 * that designer and adds whatever it returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms.Properties;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class NewDocumentCommand : Command
  {
    #region  Constructors

    public NewDocumentCommand(IApplication application)
      : base(application, Resources.NewDocumentCommand_Name)
    {
      this.Accelerator = 'n';
      this.ShortcutKeys = Keys.Control | Keys.N;
      this.SmallImageName = Resources.NewDocumentCommand_SmallImageName;
    }

    #endregion  Constructors

    #region Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);
      // Any exception from querying the registry, running the dialog or creating the document is
      // reported to the user together with the caught exception instead of propagating.
      try
      {
        List<IDocumentDefinition> creatableDocuments;

        creatableDocuments = new List<IDocumentDefinition>();

        foreach (IDocumentDefinition documentDefinition in this.Application.Configuration.DocumentRegistry)
        {
          if (documentDefinition.UserCreatable)
          {
            creatableDocuments.Add(documentDefinition);
          }
        }

        if (creatableDocuments.Count == 0)
        {
          MessageWindow.Show(Resources.NewDocumentCommand_NotCreatableDocuments, MessageBoxIcon.Asterisk);
        }
        else if (creatableDocuments.Count == 1)
        {
          this.CreateDocument(creatableDocuments[0]);
        }
        else
        {
          DocumentSelectionDialog newDocumentDialog;

          newDocumentDialog = new DocumentSelectionDialog(creatableDocuments);

          try
          {
            // Only a true result from Run leads to creation; otherwise the dialog is disposed and
            // nothing is added.
            if (newDocumentDialog.Run())
            {
              this.CreateDocument(newDocumentDialog.SelectedDocument);
            }
          }
          finally
          {
            if (newDocumentDialog != null)
            {
              newDocumentDialog.Dispose();
            }
          }
        }
      }
      catch (Exception ex)
      {
        MessageWindow.Show(ex, Resources.NewDocumentCommand_UnableToQuery);
      }
    }

    private void CreateDocument(IDocumentDefinition selectedDocument)
    {
      IApplication application;

      application = this.Application;

      // Without a designer type name, the document collection creates the document from the
      // definition's type id alone.
      if (string.IsNullOrEmpty(selectedDocument.NewDocumentDesignerTypeName))
      {
        application.Documents.Add(selectedDocument.TypeId);
      }
      else
      {
        Type type;

        // Passing false makes GetType return null instead of throwing when the name cannot be
        // resolved, which leads to the failure message below.
        type = Type.GetType(selectedDocument.NewDocumentDesignerTypeName, false);

        if (type != null)
        {
          IDocument newDocument;

          newDocument = ((INewDocumentDesigner)Activator.CreateInstance(type)).Create();

          // A null result from the designer adds nothing to the document collection.
          if (newDocument != null)
          {
            application.Documents.Add(newDocument);
          }
        }
        else
        {
          MessageWindow.Show(Resources.NewDocumentCommand_DesignerCreateFailed, MessageBoxIcon.Exclamation);
        }
      }
    }

    #endregion Methods
  }
}
