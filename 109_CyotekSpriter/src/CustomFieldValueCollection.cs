/*
 * A dictionary from field name to value that raises CollectionChanged as a Reset after each change
 * made through its own indexer, Add, Clear and Remove. The getter returns null for a missing name
 * instead of throwing. These members hide Dictionary's rather than override them, so a caller
 * holding the object as a Dictionary or IDictionary changes it without any event.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Cyotek.Spriter
{
  /// <summary>
  /// One sprite's custom field values keyed by field name; every change raises CollectionChanged (as a
  /// reset).
  /// </summary>
  public class CustomFieldValueCollection : Dictionary<string, string>, INotifyCollectionChanged
  {
    #region Events

    public event NotifyCollectionChangedEventHandler CollectionChanged;

    #endregion

    #region Properties

    public new string this[string name]
    {
      get { return this.TryGetValue(name, out string value) ? value : null; }
      set
      {
        base[name] = value;
        this.OnCollectionChanged();
      }
    }

    #endregion

    #region Methods

    public new void Add(string name, string value)
    {
      base.Add(name, value);
      this.OnCollectionChanged();
    }

    public new void Clear()
    {
      base.Clear();
      this.OnCollectionChanged();
    }

    public new bool Remove(string name)
    {
      bool result;

      result = base.Remove(name);

      // A missing name changes nothing, so no event is raised.
      if (result)
      {
        this.OnCollectionChanged();
      }

      return result;
    }

    protected virtual void OnCollectionChanged()
    {
      this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    #endregion
  }
}
