// Stand-in for the Cyotek.Data.Nbt library, written from its callers.

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Cyotek.Data.Nbt
{
  /// <summary>The items of a list; every item must be of the list's type.</summary>
  public sealed class TagCollection : Collection<Tag>
  {
    #region Constructors

    internal TagCollection(TagType listType)
    {
      this.ListType = listType;
    }

    #endregion

    #region Properties

    internal TagType ListType { get; }

    #endregion

    #region Methods

    public Tag Add(TagType type)
    {
      Tag tag;

      tag = Tag.Create(type, null, TagType.End);
      this.Add(tag);

      return tag;
    }

    public new void Add(Tag item)
    {
      base.Add(item);
    }

    public void Add(object value)
    {
      this.Add(Tag.FromValue(null, value));
    }

    public void AddRange(IEnumerable<object> values)
    {
      foreach (object value in values)
      {
        this.Add(value);
      }
    }

    protected override void InsertItem(int index, Tag item)
    {
      if (item.Type != this.ListType)
      {
        throw new ArgumentException("A list of " + this.ListType + " cannot hold a " + item.Type + " tag.", nameof(item));
      }

      base.InsertItem(index, item);
    }

    #endregion
  }
}
