using System;
using System.ComponentModel;

namespace Cyotek.ColorPaletteEditor
{
  /// <summary>
  /// Small helpers the palette editor library calls.
  /// </summary>
  internal static class Extensions
  {
    #region Methods

    public static bool Contains(this string value, string other, StringComparison comparison)
    {
      return value.IndexOf(other, comparison) != -1;
    }

    /// <summary>
    /// The text of the type's DescriptionAttribute, or its name without one.
    /// </summary>
    public static string GetDescription(this Type type)
    {
      object[] attributes;

      attributes = type.GetCustomAttributes(typeof(DescriptionAttribute), true);

      return attributes.Length != 0 ? ((DescriptionAttribute)attributes[0]).Description : type.Name;
    }

    #endregion
  }
}
