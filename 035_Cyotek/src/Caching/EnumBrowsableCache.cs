using System;
using System.ComponentModel;
using System.Reflection;

namespace Cyotek.Caching
{
  /// <summary>
  /// Provides helpers methods to enum types that utilize BrowsableAttribute
  /// </summary>
  /// <typeparam name="TEnum">The enum to decipher.</typeparam>
  /// <exception cref="System.ArgumentException">The specified type is not an enumeration.</exception>
  internal static class EnumBrowsableCache<TEnum> where TEnum : struct
  {
    #region Static Fields

    private static readonly System.Collections.Generic.IDictionary<TEnum, bool> _visibilities;

    #endregion

    #region Constructors

    /// <summary>
    /// Runs once per TEnum. If the type is not an enum, the exception surfaces as a
    /// TypeInitializationException on every later use of this type.
    /// </summary>
    static EnumBrowsableCache()
    {
      Type type;

      type = typeof(TEnum);

      if (!type.IsEnum)
      {
        throw new ArgumentException("Value must be an Enum");
      }

      string[] names;
      TEnum[] values;

      // The names array and the values array are read in matching order, so index i refers to the
      // same member in both.
      names = Enum.GetNames(type);
      values = (TEnum[])Enum.GetValues(type);

      _visibilities = new System.Collections.Generic.Dictionary<TEnum, bool>();

      for (int i = 0; i < values.Length; i++)
      {
        string name;
        FieldInfo field;
        BrowsableAttribute attribute;
        bool visibility;

        name = names[i];
        field = type.GetField(name);
        attribute = field != null ? field.GetAttribute<BrowsableAttribute>() : null;
        // A member is visible unless it is marked [Browsable(false)]; members without the
        // attribute count as visible.
        visibility = attribute == null || attribute.Browsable;

        // Add throws if two members share a value, which would make the static constructor fail.
        _visibilities.Add(values[i], visibility);
      }
    }

    #endregion

    #region Static Methods
    /// <summary>
    /// Returns the visibility of the specified <paramref name="value" />.
    /// </summary>
    /// <param name="value">The enum value.</param>
    /// <returns><c>true</c> if the value should be shown; otherwise <c>false</c>.</returns>
    /// <exception cref="System.ArgumentException">The specified type is not an enumeration.</exception>
    public static bool IsBrowsable(TEnum value)
    {
      bool visibility;

      // Values not declared in the enum, including flag combinations, are reported as not
      // browsable.
      if (!_visibilities.TryGetValue(value, out visibility))
      {
        visibility = false;
      }

      return visibility;
    }

    #endregion
  }
}
