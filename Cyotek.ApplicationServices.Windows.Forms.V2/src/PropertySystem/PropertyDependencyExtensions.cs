using System;
using System.Collections.Generic;
using System.Linq;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Typed values and the <see cref="IProperty.DependsOn"/> links between the properties of one
  /// category, as the property editors use them.
  /// </summary>
  internal static class PropertyDependencyExtensions
  {
    #region Methods

    /// <summary>
    /// The properties of the same category (and its groups) that depend on this one.
    /// </summary>
    public static IEnumerable<IProperty> GetDependents(this IProperty property)
    {
      IPropertyCategory category;

      category = property.Parent;

      return category == null
        ? Enumerable.Empty<IProperty>()
        : category.Properties.Cast<IProperty>().Concat(category.PropertyGroups.Cast<IPropertyGroup>().SelectMany(group => group.Properties.Cast<IProperty>())).Where(item => item.DependsOn == property);
    }

    /// <summary>
    /// A property is indented one level for each property it depends on.
    /// </summary>
    public static int GetIndentLevel(this IProperty property)
    {
      int result;

      result = 0;

      for (IProperty parent = property.DependsOn; parent != null; parent = parent.DependsOn)
      {
        result++;
      }

      return result;
    }

    public static T GetValue<T>(this IProperty property)
    {
      object value;
      Type type;

      value = property.Value;
      type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

      return value == null || value is T ? (T)value : (T)Convert.ChangeType(value, type);
    }

    public static bool HasDependents(this IProperty property)
    {
      return property.GetDependents().Any();
    }

    #endregion
  }
}
