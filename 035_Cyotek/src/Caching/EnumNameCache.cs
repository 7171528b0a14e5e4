using System;
using System.Collections;
using System.Collections.Generic;

namespace Cyotek.Caching
{
  /// <summary>
  /// Provides helpers methods to enum types
  /// </summary>
  /// <typeparam name="TEnum">The enum to decipher.</typeparam>
  /// <exception cref="System.ArgumentException">The specified type is not an enumeration.</exception>
  internal static class EnumNameCache<TEnum>
  {
    #region Static Fields

    private static readonly IDictionary<TEnum, string> _names;

    #endregion

    #region Constructors

    static EnumNameCache()
    {
      Type type;

      type = typeof(TEnum);

      if (!type.IsEnum)
      {
        throw new ArgumentException("Value must be an Enum");
      }

      TEnum[] values;
      string[] names;

      values = (TEnum[])Enum.GetValues(type);
      names = Enum.GetNames(type);

      _names = new Dictionary<TEnum, string>();

      for (int i = 0; i < values.Length; i++)
      {
        // Add throws if two members share a value, so enums that contain aliases fail here.
        _names.Add(values[i], names[i]);
      }
    }

    #endregion

    #region Static Methods
    /// <summary>
    /// Returns the name of the specified <paramref name="value" />.
    /// </summary>
    /// <param name="value">The value to get the name of.</param>
    /// <exception cref="ArgumentException">The specified type is not an enumeration.</exception>
    public static string GetName(TEnum value)
    {
      string result;

      if (!_names.TryGetValue(value, out result))
      {
        // Values that are not declared in the enum fall back to ToString, which returns the
        // numeric value or the flag list.
        result = value.ToString();
      }

      return result;
    }

    #endregion
  }
}
