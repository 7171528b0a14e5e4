/*
 * A registry of extensions that can be enumerated and looked up by Type or by generic parameter.
 */
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  public interface IExtensionRegistry : IComponentRegistry, IApplicationComponent, IEnumerable<IExtension>
  {
    #region  Methods

    IExtension GetExtension(System.Type extensionType);

    T GetExtension<T>() where T : IExtension;
    #endregion
  }
}
