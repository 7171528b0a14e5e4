using System;
using System.Collections.Generic;
using System.Linq;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// String and type helpers the framework files call as extension methods (not defined in the
  /// core library).
  /// </summary>
  internal static class FrameworkExtensions
  {
    #region Methods

    /// <summary>
    /// A type can be registered unless it says otherwise with [AutoRegister(false)] and it has a
    /// constructor the registries can call.
    /// </summary>
    public static bool IsCreatable(this Type type)
    {
      AutoRegisterAttribute attribute;

      attribute = (AutoRegisterAttribute)Attribute.GetCustomAttribute(type, typeof(AutoRegisterAttribute), true);

      return (attribute == null || attribute.AutoRegister) && !type.ContainsGenericParameters && (type.GetConstructor(new[] { typeof(IApplication) }) != null || type.GetConstructor(Type.EmptyTypes) != null);
    }

    public static string MailMerge(this string text, IDictionary<string, string> fields, string prefix, string suffix)
    {
      return fields.Aggregate(text, (current, field) => current.Replace(prefix + field.Key + suffix, field.Value));
    }

    public static string RemoveMnemonic(this string text)
    {
      return text.Replace("&&", "\0").Replace("&", string.Empty).Replace("\0", "&");
    }

    public static string StripEllipsis(this string text)
    {
      return text.EndsWith("...") ? text.Substring(0, text.Length - 3) : text.TrimEnd('\u2026');
    }

    #endregion
  }
}
