/*
 * An open document, built as a window component with a file path. It loads from a
 * SerializationContext plus an arbitrary context object. It saves to its current path, to a named
 * file, or through a serialization context with an optional SaveOption, each save returning a
 * bool. A document can own other documents through Owner and Windows.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface IDocument : IWindowComponent, IActionProcessor, IPathEntity
  {
    #region  Events

    event EventHandler Saved;
    #endregion

    #region  Properties

    IDocument Owner { get; set; }

    SerializationContext SerializationContext { get; set; }

    IDocuments Windows { get; }
    #endregion

    #region  Methods

    SaveOption GetSaveOption();

    string GetWindowCaption();

    bool Load(SerializationContext serializationContext, object context);

    bool Save();

    bool Save(string fileName);

    bool Save(SerializationContext serializationContext);

    bool Save(SerializationContext serializationContext, SaveOption option);
    #endregion
  }
}
