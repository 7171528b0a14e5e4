/*
 * Adds a name, title, description and icon to a component definition keyed by TKey.
 */
using System;
using System.Drawing;

namespace Cyotek.ApplicationServices
{
  public interface IVisualComponentDefinition<TKey> : IComponentDefinition<TKey> where TKey : IEquatable<TKey>
  {
    #region  Properties

    string Description { get; set; }

    Icon Icon { get; set; }

    string Name { get; set; }

    string Title { get; set; }
    #endregion
  }
}
