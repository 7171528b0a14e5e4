/*
 * Holds one provider's settings: a free-form Values collection and a table of per-add-in string
 * collections, each keyed by a type's full name. SaveAddinSettings flattens an object's public
 * properties into strings in that table, and LoadAddinSettings builds a new object back from them.
 * Both must use the same T to reach the same entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using Cyotek.Web.Crawler;

namespace Cyotek.SitemapCreator
{
  public class ProviderSettings : ConfigurationItem
  {
    #region Fields

    /// <summary>
    /// Maps an add-in type's FullName to its property-name and string-value pairs; AddinSettings
    /// exposes it internally.
    /// </summary>
    private readonly IDictionary<string, NameValueCollection> _dictionary;

    private string _name;

    private NameValueCollection _values;

    #endregion

    #region  Constructors

    public ProviderSettings()
    {
      this.Values = new NameValueCollection();
      _dictionary = new Dictionary<string, NameValueCollection>();
    }

    #endregion

    #region  Properties

    public string Name
    {
      get { return _name; }
      // Name is set through UpdateAssignment, whereas Values below is assigned directly.
      set { this.UpdateAssignment(ref _name, value, "Name"); }
    }

    public NameValueCollection Values
    {
      get { return _values; }
      set { _values = value; }
    }

    internal IDictionary<string, NameValueCollection> AddinSettings
    {
      get { return _dictionary; }
    }

    #endregion

    #region  Methods

    public V LoadAddinSettings<T, V>()
    {
      V settings;
      string name;
      Type type;

      name = typeof(T).FullName;
      settings = Activator.CreateInstance<V>();
      // If nothing was saved for T, the caller gets V exactly as its parameterless constructor
      // made it.
      if (_dictionary.ContainsKey(name))
      {
        type = typeof(V);
        foreach (string key in _dictionary[name])
        {
          PropertyInfo property;
          object value;

          property = type.GetProperty(key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.SetProperty);
          // Each stored key is looked up as a public instance property of V, and its string is
          // converted to that property's type, e.g. "10" becomes 10 for an int property.
          value = Convert.ChangeType(_dictionary[name][key], property.PropertyType);
          property.SetValue(settings, value, null);
        }
      }

      return settings;
    }

    public void SaveAddinSettings<T, V>(V instance)
    {
      NameValueCollection values;
      Type type;
      string name;

      type = typeof(V);
      name = typeof(T).FullName;

      if (!_dictionary.TryGetValue(name, out values))
      {
        values = new NameValueCollection();
        _dictionary.Add(name, values);
      }

      PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.SetProperty);
      for (int i = 0; i < properties.Length; i++)
      {
        PropertyInfo property;
        object value;
        string testValue;

        property = properties[i];
        value = property.GetValue(instance, null);
        testValue = value != null ? value.ToString() : null;

        // Compares the stored string with the current ToString result, so an int 5 already stored
        // as "5" is skipped and raises no change event.
        if (values[property.Name] != testValue)
        {
          if (value != null)
          {
            values[property.Name] = testValue;
          }
          else
          {
            // A null value removes the key instead of storing null, so a later load leaves that
            // property at V's default.
            values.Remove(property.Name);
          }

          this.OnPropertyChanged(property.Name);
        }
      }
    }

    public override string ToString()
    {
      return _name;
    }

    #endregion
  }
}
