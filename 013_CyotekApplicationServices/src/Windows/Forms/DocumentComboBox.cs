using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  internal class DocumentComboBox : Cyotek.Windows.Forms.ListBox
  {
    private List<IDocumentDefinition> documents;
    private IDocumentDefinition selectedDocument;
    private static readonly object DocumentsChangedEvent = new object();
    private static readonly object SelectedDocumentChangedEvent = new object();

    [Category("Property Changed")]
    public event EventHandler DocumentsChanged
    {
      add
      {
        base.Events.AddHandler(DocumentComboBox.DocumentsChangedEvent, value);
      }
      remove
      {
        base.Events.RemoveHandler(DocumentComboBox.DocumentsChangedEvent, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler SelectedDocumentChanged
    {
      add
      {
        base.Events.AddHandler(DocumentComboBox.SelectedDocumentChangedEvent, value);
      }
      remove
      {
        base.Events.RemoveHandler(DocumentComboBox.SelectedDocumentChangedEvent, value);
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public virtual List<IDocumentDefinition> Documents
    {
      get
      {
        return this.documents;
      }
      set
      {
        if (this.documents == value)
          return;
        this.documents = value;
        this.OnDocumentsChanged(EventArgs.Empty);
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public virtual IDocumentDefinition SelectedDocument
    {
      get
      {
        return this.selectedDocument;
      }
      set
      {
        if (this.selectedDocument == value)
          return;
        this.selectedDocument = value;
        this.OnSelectedDocumentChanged(EventArgs.Empty);
      }
    }

    protected virtual void OnDocumentsChanged(EventArgs e)
    {
      this.BeginUpdate();
      this.Items.Clear();
      if (this.Documents != null)
      {
        for (int index = 0; index < this.documents.Count; index++)
        {
          IDocumentDefinition documentDefinition = this.documents[index];
          Icon icon = documentDefinition.Icon;
          this.Items.Add(new ImageComboItem()
          {
            Text = documentDefinition.Title,
            Image = icon != null ? icon.ToBitmap() : null,
            Tag = documentDefinition
          });
        }
      }
      this.EndUpdate();
      EventHandler eventHandler = (EventHandler) this.Events[DocumentComboBox.DocumentsChangedEvent];
      if (eventHandler == null)
        return;
      eventHandler(this, e);
    }

    protected virtual void OnSelectedDocumentChanged(EventArgs e)
    {
      EventHandler eventHandler = (EventHandler) this.Events[DocumentComboBox.SelectedDocumentChangedEvent];
      if (eventHandler == null)
        return;
      eventHandler(this, e);
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
      base.OnSelectedIndexChanged(e);
      ImageComboItem imageComboItem = this.SelectedItem as ImageComboItem;
      IDocumentDefinition definition;
      if (imageComboItem != null)
      {
        IDocumentDefinition tag = imageComboItem.Tag as IDocumentDefinition;
        definition = tag == null ? null : tag;
      }
      else
        definition = null;
      this.SelectedDocument = definition;
    }
  }
}
