// Stand-in for the Cyotek.Data.Nbt library, written from its callers.

using System.Linq;

namespace Cyotek.Data.Nbt
{
  /// <summary>An ordered list of unnamed tags, all of the type ListType.</summary>
  public sealed class TagList : Tag
  {
    #region Constructors

    internal TagList(string name, TagType listType)
    {
      this.Name = name;
      this.Value = new TagCollection(listType);
    }

    #endregion

    #region Properties

    public int Count => this.Value.Count;

    public TagType ListType => this.Value.ListType;

    public override TagType Type => TagType.List;

    public TagCollection Value { get; }

    #endregion

    #region Methods

    public override object GetValue()
    {
      return this.Value;
    }

    public override string ToValueString()
    {
      return "[" + string.Join(", ", this.Value.Select(tag => tag.ToValueString())) + "]";
    }

    #endregion
  }
}
