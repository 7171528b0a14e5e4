using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Base of the registry entries: the registered type and its identifier.
  /// </summary>
  public abstract class ComponentDefinition<TKey> : IComponentDefinition<TKey>
    where TKey : IEquatable<TKey>
  {
    #region Properties

    public Type Type { get; set; }

    public TKey TypeId { get; set; }

    #endregion
  }
}
