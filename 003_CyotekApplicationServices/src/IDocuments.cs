/*
 * A collection of open documents. Documents are created or added from a type id given as a Guid or
 * a string, and can be closed singly, in groups or all at once under a SaveChanges choice. The
 * close and save methods return bool, and ClosingAll carries SaveChangesEventArgs.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  public interface IDocuments : IComponentCollection<IDocument>
  {
    #region  Events

    event EventHandler<SaveChangesEventArgs> ClosingAll;
    #endregion

    #region  Methods

    void Add(IDocument document);

    IDocument Add(Guid typeId);

    IDocument Add(string typeId);

    bool Close(IDocument document, SaveChanges saveChanges);

    bool Close(IEnumerable<IDocument> documents, SaveChanges saveChanges);

    bool CloseAll(SaveChanges saveChanges);

    IDocument Create(Guid typeId);

    IDocument Create(string typeId);

    bool Remove(IDocument document);

    bool SaveAll();
    #endregion
  }
}
