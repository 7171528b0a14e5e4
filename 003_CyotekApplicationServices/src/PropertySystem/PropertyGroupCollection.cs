/*
 * Keyed list of property groups, looked up by each group's Name, that sets the Parent of every
 * added group to the collection's Owner.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Security;

namespace Cyotek.ApplicationServices.PropertySystem
{
  public class PropertyGroupCollection : KeyedCollection<string, IPropertyGroup>, IPropertyGroupCollection
  {
    #region Fields

    private IPropertyCategory _owner;

    #endregion Fields

    #region Constructors
    [SuppressMessage("Microsoft.Usage", "CA2241:ProvideCorrectArgumentsToFormattingMethods", Justification = "Property prefixes are all alpha, no format is performed")]
    public PropertyGroupCollection()
    {
    }

    public PropertyGroupCollection(IPropertyCategory owner)
      : this()
    {
      Owner = owner;
    }

    #endregion Constructors

    #region Properties

    public IPropertyCategory Owner
    {
      get { return _owner; }
      set { _owner = value; }
    }

    #endregion Properties

    #region Interfaces

    /// <summary>
    /// Explicit interface indexer returning the base lookup; a missing name throws
    /// KeyNotFoundException.
    /// </summary>
    IPropertyGroup IKeyedCollection<string, IPropertyGroup>.this[string key]
    {
      get { return base[key]; }
    }

    #endregion Interfaces

    #region Overridden Methods

    /// <summary>
    /// The base insert throws ArgumentException on a duplicate name, and the key is read only when
    /// the group is added, so renaming a group afterward does not re-key it.
    /// </summary>
    protected override string GetKeyForItem(IPropertyGroup item)
    {
      return item.Name;
    }

    protected override void InsertItem(int index, IPropertyGroup item)
    {
      item.Parent = Owner;
      base.InsertItem(index, item);
    }

    #endregion Overridden Methods
  }
}
