// Stand-in for the Cyotek.Data.Nbt library, written from its callers.

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Cyotek.Data.Nbt
{
  /// <summary>The children of a compound, in the order added and keyed by name; a repeated name throws.</summary>
  public sealed class TagDictionary : KeyedCollection<string, Tag>
  {
    #region Methods

    public Tag Add(string name, object value)
    {
      return this.AddTag(Tag.FromValue(name, value));
    }

    public Tag Add(string name, TagType type, TagType listType = TagType.End)
    {
      return this.AddTag(Tag.Create(type, name, listType));
    }

    public void AddRange(IEnumerable<KeyValuePair<string, object>> values)
    {
      foreach (KeyValuePair<string, object> pair in values)
      {
        this.Add(pair.Key, pair.Value);
      }
    }

    public bool TryGetValue(string name, out Tag value)
    {
      value = this.Contains(name) ? this[name] : null;

      return value != null;
    }

    protected override string GetKeyForItem(Tag item)
    {
      return item.Name;
    }

    private Tag AddTag(Tag tag)
    {
      this.Add(tag);

      return tag;
    }

    #endregion
  }
}
