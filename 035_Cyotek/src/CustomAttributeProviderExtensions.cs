/*
 * Wraps ICustomAttributeProvider.GetCustomAttributes so callers get the first attribute of a given
 * type, or a value read from it. When the attribute is absent, the result is null or a supplied
 * default.
 */
using System;
using System.Reflection;

namespace Cyotek
{
  /// <summary>
  /// Reads custom attributes from types, members and assemblies.
  /// </summary>
  public static class CustomAttributeProviderExtensions
  {
    #region Static Methods

    public static T GetAttribute<T>(this ICustomAttributeProvider provider)
      where T : Attribute
    {
      // Inherited attributes are not searched by this overload.
      return provider.GetAttribute<T>(false);
    }

    public static T GetAttribute<T>(this ICustomAttributeProvider provider, bool inherit)
      where T : Attribute
    {
      object[] attributes;

      attributes = provider.GetCustomAttributes(typeof(T), inherit);

      // Takes the first when several are applied, and gives null when there are none.
      return attributes.Length != 0 ? (T)attributes[0] : null;
    }

    public static TValue GetAttributeValue<TAttribute, TValue>(this ICustomAttributeProvider provider, Func<TAttribute, TValue> getValue)
      where TAttribute : Attribute
    {
      return provider.GetAttributeValue(getValue, default(TValue));
    }

    /// <summary>
    /// The value read from the attribute, or defaultValue when the attribute is absent.
    /// </summary>
    public static TValue GetAttributeValue<TAttribute, TValue>(this ICustomAttributeProvider provider, Func<TAttribute, TValue> getValue, TValue defaultValue)
      where TAttribute : Attribute
    {
      TAttribute attribute;

      // Uses the non-inheriting lookup, so an attribute applied only to a base class yields
      // defaultValue.
      attribute = provider.GetAttribute<TAttribute>();

      // getValue runs only when the attribute exists.
      return attribute != null ? getValue(attribute) : defaultValue;
    }

    #endregion
  }
}
