/*
 * A Guid-keyed registry of document definitions, with a Register overload that also takes a
 * description and an icon.
 */
using System;
using System.Drawing;

namespace Cyotek.ApplicationServices
{
  public interface IDocumentRegistry : IComponentRegistry<Guid, IDocumentDefinition>
  {
    #region  Methods

    IDocumentDefinition Register(System.Type type, Guid typeId, string description, Icon icon);
    #endregion
  }
}
