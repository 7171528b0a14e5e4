/*
 * Rebuilds an object from a dictionary of property values. CreateObject resolves the type named
 * under the type key, creates it with its parameterless constructor, and hands it to
 * ApplyProperties. That method sets every writable public property from the entry whose key is the
 * property name passed through ToLowerCamelCase, filling in defaults for missing keys.
 */
namespace Cyotek
{
  using System.Collections.Generic;
  using System.Reflection;

  /// <summary>
  /// Provides utility methods for working with a dictionary.
  /// </summary>
  internal static class DictionaryObjectMapper
  {
    #region Static Methods

    public static object CreateObject(this Dictionary<string, object> data)
    {
      string          typeName;
      System.Type     type;
      object          instance;

      typeName = (string)data[StringConstants.TypePropertyName];
      // With throwOnError set to true, a type name that cannot be resolved throws rather than
      // returning null.
      type     = System.Type.GetType(typeName, true);

      if (type != null)
      {
        instance = System.Activator.CreateInstance(type);

        ApplyProperties(data, instance);
      }
      else
      {
        instance = null;
      }

      return instance;
    }

    public static void ApplyProperties(this Dictionary<string, object> values, object instance)
    {
      PropertyInfo[] properties;

      properties = instance.GetType().GetProperties();

      for (int i = 0; i < properties.Length; i++)
      {
        PropertyInfo property;
        string       key;
        object       value;

        property = properties[i];
        key = property.Name.ToLowerCamelCase();

        // read-only properties (such as IsUpdatingLocked) were written but can't be set back
        if (!property.CanWrite)
        {
          continue;
        }

        if (!values.TryGetValue(key, out value))
        {
          // A missing key gives string properties an empty string and every other property a boxed
          // int 0. For a property type that cannot take an int, SetValue throws.
          value = property.PropertyType == typeof(string) ? string.Empty : (object)0;
        }

        // A stored byte is turned into a bool, so 0 becomes false and any other value, such as 2,
        // becomes true.
        if (property.PropertyType == typeof(bool) && value is byte)
        {
          property.SetValue(instance, ((byte)value) != 0, null);
        }
        else
        {
          property.SetValue(instance, value, null);
        }
      }
    }

    #endregion
  }
}
