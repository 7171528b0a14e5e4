/*
 * Pairs a component's .NET Type with a key of type TKey, which must implement IEquatable of itself
 * so keys can be compared.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface IComponentDefinition<TKey> where TKey : IEquatable<TKey>
  {
    #region  Properties

    Type Type { get; set; }

    TKey TypeId { get; set; }
    #endregion
  }
}
