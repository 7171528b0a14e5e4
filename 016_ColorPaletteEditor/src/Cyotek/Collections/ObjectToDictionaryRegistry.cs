/*
 * Copies an object's public instance property values into a new dictionary keyed by property name.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Cyotek.Collections
{
  /// <summary>
  /// Turns an object into a dictionary of its public readable properties.
  /// </summary>
  internal static class ObjectToDictionaryRegistry
  {
    #region Methods

    public static IDictionary<string, object> Convert(object obj)
    {
      Dictionary<string, object> result;

      result = new Dictionary<string, object>();

      // A null object yields an empty dictionary rather than null.
      if (obj != null)
      {
        foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
        {
          // Indexers are skipped because reading them needs index arguments, and write-only
          // properties cannot be read.
          if (property.CanRead && property.GetIndexParameters().Length == 0)
          {
            result[property.Name] = property.GetValue(obj, null);
          }
        }
      }

      return result;
    }

    #endregion
  }
}
