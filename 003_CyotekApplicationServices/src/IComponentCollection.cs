/*
 * A read-only view of application components that can be addressed by position or by name.
 * Find<TComponent> narrows the result to a subtype of T, with or without a name. TryGetValue
 * performs name lookup through an out parameter.
 */
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  public interface IComponentCollection<T> : IEnumerable<T>, IApplicationComponent
  {
    #region  Properties

    int Count { get; }

    T this[int index] { get; }

    T this[string name] { get; }
    #endregion

    #region  Methods

    bool Contains(T item);

    bool ContainsKey(string name);

    TComponent Find<TComponent>(string name) where TComponent : T;

    TComponent Find<TComponent>() where TComponent : T;

    int IndexOf(T item);

    int IndexOf(string name);

    bool TryGetValue(string name, out T value);
    #endregion
  }
}
