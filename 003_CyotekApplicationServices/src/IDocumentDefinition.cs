using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Adds to a Guid-keyed visual definition the type name of a new-document designer and a flag for
  /// whether users may create the document.
  /// </summary>
  public interface IDocumentDefinition : IVisualComponentDefinition<Guid>
  {
    #region  Properties

    string NewDocumentDesignerTypeName { get; set; }

    bool UserCreatable { get; set; }
    #endregion
  }
}
