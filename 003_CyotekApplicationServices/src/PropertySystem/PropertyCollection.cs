/*
 * Keyed list of properties, looked up by Name, that makes its Owner the Parent of each property
 * inserted into it.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Security;

namespace Cyotek.ApplicationServices.PropertySystem
{
  public class PropertyCollection : KeyedCollection<string, IProperty>, IPropertyCollection
  {
    #region Fields

    private IPropertyCategory _owner;

    #endregion Fields

    #region Constructors
    [SuppressMessage("Microsoft.Usage", "CA2241:ProvideCorrectArgumentsToFormattingMethods", Justification = "Property prefixes are all alpha, no format is performed")]
    public PropertyCollection()
    {
    }

    public PropertyCollection(IPropertyCategory owner)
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
    /// Forwards to the base key lookup, which throws KeyNotFoundException when no property has that
    /// name.
    /// </summary>
    IProperty IKeyedCollection<string, IProperty>.this[string key]
    {
      get { return base[key]; }
    }

    #endregion Interfaces

    #region Overridden Methods

    protected override string GetKeyForItem(IProperty item)
    {
      return item.Name;
    }

    /// <summary>
    /// Parent is set only on Add and Insert; replacing an item through the index setter goes
    /// through SetItem, which is not overridden, and changing Owner later leaves the Parent of
    /// items already present unchanged.
    /// </summary>
    protected override void InsertItem(int index, IProperty item)
    {
      item.Parent = Owner;

      base.InsertItem(index, item);
    }

    #endregion Overridden Methods
  }
}
