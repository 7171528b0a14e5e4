using System;
using System.ComponentModel;

namespace Cyotek.Drawing.Imaging.Effects
{
  /// <summary>
  /// Reads the designer attributes of a type (the dithering types offered by <see cref="Design.DitherEditor"/>).
  /// </summary>
  internal static class TypeExtensions
  {
    #region Static Methods

    /// <summary>
    /// The text of the type's <see cref="DescriptionAttribute"/>, or its name without one.
    /// </summary>
    public static string GetDescription(this Type type)
    {
      DescriptionAttribute attribute;

      attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(type, typeof(DescriptionAttribute));

      return attribute?.Description ?? type.Name;
    }

    /// <summary>
    /// <c>false</c> only when the type is marked <c>[Browsable(false)]</c>.
    /// </summary>
    public static bool IsBrowsable(this Type type)
    {
      return ((BrowsableAttribute)Attribute.GetCustomAttribute(type, typeof(BrowsableAttribute)))?.Browsable ?? true;
    }

    #endregion
  }
}
