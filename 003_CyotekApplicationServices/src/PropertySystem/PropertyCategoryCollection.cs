using System.Collections.ObjectModel;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Provides a collection of properties.
  /// </summary>
  public class PropertyCategoryCollection : KeyedCollection<string, IPropertyCategory>, IPropertyCategoryCollection
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyCategoryCollection"/> class.
    /// </summary>
    public PropertyCategoryCollection()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyCategoryCollection"/> class.
    /// </summary>
    /// <param name="owner">The owner.</param>
    public PropertyCategoryCollection(IPropertyCategory owner) : this()
    {
      this.Owner = owner;
    }

    #endregion Constructors

    private IPropertyCategory _owner;

    /// <summary>
    /// The explicit interface indexer forwards to the KeyedCollection indexer, which throws
    /// KeyNotFoundException for an unknown key.
    /// </summary>
    IPropertyCategory IKeyedCollection<string, IPropertyCategory>.this[string key] => base[key];

    /// <summary>
    /// Gets or sets the owner.
    /// </summary>
    /// <value>The owner.</value>
    public IPropertyCategory Owner
    {
      get { return _owner; }
      protected set { _owner = value; }
    }

    protected override string GetKeyForItem(IPropertyCategory item)
    {
      // Category names are the keys, so two categories with the same Name cannot both be added,
      // and a null name throws.
      return item.Name;
    }

    protected override void InsertItem(int index, IPropertyCategory item)
    {
      // The parent is set before the base insert. A duplicate key then throws but leaves Parent
      // changed. With the parameterless constructor, Owner is null.
      item.Parent = this.Owner;
      base.InsertItem(index, item);
    }
  }
}
