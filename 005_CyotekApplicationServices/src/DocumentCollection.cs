namespace Cyotek.ApplicationServices
{
  #region Using Directives

  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;

  #endregion

  /// <summary>
  /// Manages the state of documents within an application.
  /// </summary>
  public class DocumentCollection : ComponentCollection<string, IDocument>, IDocuments
  {
    #region Static Fields

    /// <summary>
    /// Key object for the ClosingAll handler in the component's Events list, shared by all
    /// instances because it is static.
    /// </summary>
    private static readonly object _closingAllKey = new object();

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentCollection"/> class.
    /// </summary>
    /// <param name="application">The application.</param>
    public DocumentCollection(IApplication application)
      : base(StringComparer.OrdinalIgnoreCase, application)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentCollection"/> class.
    /// </summary>
    protected DocumentCollection()
    {
    }

    #endregion

    #region Methods

    IDocument IDocuments.Add(Guid e)
    {
      return this.Add(e);
    }

    public virtual IDocument Add(Guid typeId)
    {
      IDocument document;

      // Create builds and configures the instance; Add then raises the opening notifications,
      // which may cancel it, so the returned document may not be in the collection.
      document = this.Create(typeId);

      this.Add(document);

      return document;
    }

    protected override string GetKeyForItem(IDocument item)
    {
      return item.Name;
    }

    protected virtual void OnClosingAll(SaveChangesEventArgs e)
    {
      EventHandler<SaveChangesEventArgs> handler;

      handler = (EventHandler<SaveChangesEventArgs>)this.Events[_closingAllKey];

      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    protected override void OnItemAdded(CollectionEventArgs<IDocument> e)
    {
      IDocument owner;

      // A document with an owner is also listed in that owner's Windows, and Close removes it
      // again.
      owner = e.Item.Owner;

      if (owner != null)
      {
        owner.Windows.Add(e.Item);
      }

      base.OnItemAdded(e);
    }

    #region Events

    /// <summary>
    /// Occurs when the set of opened documents are about to be closed
    /// </summary>
    [Category("Action")]
    public event EventHandler<SaveChangesEventArgs> ClosingAll
    {
      add => this.Events.AddHandler(_closingAllKey, value);
      remove => this.Events.RemoveHandler(_closingAllKey, value);
    }

    #endregion

    /// <summary>
    /// Adds a literal document instance to this collection
    /// </summary>
    /// <param name="document">The document to add</param>
    public virtual void Add(IDocument document)
    {
      if (document == null)
      {
        throw new ArgumentNullException(Resources.NullDocumentException);
      }

      // A caption is filled in before adding so listeners of the opening and opened notifications
      // see one.
      if (string.IsNullOrEmpty(document.Caption))
      {
        string caption = document.GetWindowCaption();

        document.Caption = caption;
      }

      if (!this.Contains(document))
      {
        IApplication application;
        bool underlyingCollection;
        DocumentCancelEventArgs e;

        application = this.Application;

        // The application is assigned before the opening notification so handlers can use it, even
        // if the add is then cancelled.
        document.Application = application;
        // The application is notified only when this instance is the application's own document
        // list; other collections add silently.
        underlyingCollection = this == application.Documents;
        e = new DocumentCancelEventArgs(document);

        if (underlyingCollection)
        {
          this.Application.NotifyDocumentOpening(e);
        }

        if (!e.Cancel)
        {
          this.AddItem(document);

          if (underlyingCollection)
          {
            this.Application.NotifyDocumentOpened(new DocumentEventArgs(document));
          }
        }
      }
    }

    /// <summary>
    /// Adds a new document to this collection
    /// </summary>
    /// <param name="typeId">The type of the document to add</param>
    public IDocument Add(string typeId)
    {
      return this.Add(new Guid(typeId));
    }

    /// <summary>
    /// Closes the specified documents.
    /// </summary>
    /// <param name="documents">The documents.</param>
    /// <param name="saveChanges">Action to take when a document has unsaved changes.</param>
    public bool Close(IEnumerable<IDocument> documents, SaveChanges saveChanges)
    {
      bool closed;

      closed = true;

      // Stops at the first document that refuses to close; documents already closed stay closed,
      // so the result false can follow a partial close.
      foreach (IDocument document in documents)
      {
        if (!this.Close(document, saveChanges))
        {
          closed = false;
          break;
        }
      }

      return closed;
    }

    /// <summary>
    /// Closes the specified document.
    /// </summary>
    /// <param name="document">The document to close.</param>
    /// <param name="saveChanges">Action to take when a document has unsaved changes.</param>
    /// <exception cref="ArgumentNullException"><paramref name="document"/> is <see langword="null"/>.</exception>
    /// <exception cref="ArgumentException"><paramref name="document"/> is not contained within this collection.</exception>
    public bool Close(IDocument document, SaveChanges saveChanges)
    {
      // The application is asked first and can cancel before the document itself is asked; a
      // cancel from either leaves the document fully open.
      DocumentClosingCancelEventArgs cancelEventArgs;
      bool underlyingCollection;

      if (document == null)
      {
        throw new ArgumentNullException(nameof(document));
      }

      if (!this.Contains(document))
      {
        throw new ArgumentException(Resources.DocumentNotContainedException, nameof(document));
      }

      IApplication application = this.Application;

      underlyingCollection = this == application.Documents;
      cancelEventArgs = new DocumentClosingCancelEventArgs(document, saveChanges);

      // Only notify application of close request if this is the underlying collection
      if (underlyingCollection)
      {
        application.NotifyDocumentClosing(cancelEventArgs);
      }

      // Notify document of close request
      if (!cancelEventArgs.Cancel)
      {
        document.NotifyClosing(cancelEventArgs);
      }

      if (!cancelEventArgs.Cancel)
      {
        IDocument owner;

        owner = document.Owner;

        // Teardown runs host close, host dispose, document dispose, removal and then the closed
        // notifications, so closed handlers receive an already disposed document.
        if (owner != null)
        {
          owner.Windows.Remove(document);
        }

        // Close and dispose host
        if (document.Host != null)
        {
          document.Host.Close();
          document.Host.Dispose();
          document.Host = null;
        }

        document.Dispose();

        this.RemoveItem(document);

        // Notify document it's closed
        document.NotifyClosed(EventArgs.Empty);

        if (underlyingCollection)
        {
          application.NotifyDocumentClosed(new DocumentEventArgs(document));
        }
      }

      return !cancelEventArgs.Cancel;
    }

    /// <summary>
    /// Closes all open documents. Unsaved document are closed according to the specified flag.
    /// </summary>
    /// <param name="saveChanges">Action to take when a document has unsaved changes.</param>
    public bool CloseAll(SaveChanges saveChanges)
    {
      bool closed;
      SaveChangesEventArgs eventArgs;

      eventArgs = new SaveChangesEventArgs(saveChanges);

      this.OnClosingAll(eventArgs);

      // A ClosingAll handler may cancel, or replace the SaveChanges choice that is then used for
      // every document.
      closed = !eventArgs.Cancel;

      if (closed)
      {
        // copy to a list to prevent enumeration errors
        List<IDocument> documents;

        // Closing removes items from this collection, so enumerating it directly would throw.
        documents = this.ToList();

        closed = this.Close(documents, eventArgs.SaveChanges);
      }

      return closed;
    }

    /// <summary>
    /// Creates a new instance, but does not attach it to this collection
    /// </summary>
    /// <param name="typeId">The Document type to create</param>
    /// <returns>A new Document instance</returns>
    public IDocument Create(string typeId)
    {
      return this.Create(new Guid(typeId));
    }

    /// <summary>
    /// Creates a new instance, but does not attach it to this collection
    /// </summary>
    /// <param name="typeId">The Document type to create</param>
    /// <returns>A new Document instance</returns>
    public virtual IDocument Create(Guid typeId)
    {
      IDocumentDefinition registration;
      IDocument document;
      IApplication application;

      application = this.Application;
      registration = application.Configuration.DocumentRegistry[typeId];

      // The registry lookup is expected to yield a definition with a null Type for an unknown id,
      // which is turned into a KeyNotFoundException naming the id.
      if (registration.Type == null)
      {
        throw new KeyNotFoundException(string.Format(Resources.GenericDocumentNotFoundException, typeId));
      }

      document = ApplicationSupport.CreateInstance<IDocument>(registration.Type, application);

      WindowComponentExtensions.ApplyDefinition(document, registration);

      return document;
    }

    /// <summary>
    /// Removes a document from this collection
    /// </summary>
    /// <param name="document">The document to remove</param>
    /// <returns><see langword="true"/> if the specified object was removed; otherwise <see langword="false"/>.</returns>
    public bool Remove(IDocument document)
    {
      return this.RemoveItem(document);
    }

    /// <summary>
    /// Saves all unsaved documents
    /// </summary>
    public virtual bool SaveAll()
    {
      bool saved;

      saved = true;

      // Only dirty documents that can save are attempted; saving stops at the first failure,
      // leaving later documents unsaved.
      foreach (IDocument document in this.Where(e => e.IsDirty && e.CanSaveDocument()))
      {
        if (!document.Save())
        {
          saved = false;
          break;
        }
      }

      return saved;
    }

    #endregion
  }
}
