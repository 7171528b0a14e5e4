#region

using System;
using Cyotek.Caching;

#endregion

namespace Cyotek
{
  /// <summary>
  /// Provides extension methods for the <see cref="Enum" /> type.
  /// </summary>
  public static class EnumExtensions
  {
    #region Public Static Methods

    /// <summary>
    /// Gets the description attribute of the specified enum value, if present, or the return value of <see cref="ToString()"/>
    /// </summary>
    /// <typeparam name="T">The enum type.</typeparam>
    /// <param name="value">The value to evaluate.</param>
    /// <returns><para>
    /// The defined <see cref="DescriptionAttribute.Description"/> value if the specified enum value has a
    /// description attribute defined; otherwise, the result of <see cref="ToString()"/>.</para></returns>
    /// <remarks>
    /// This extension is useful for when you need to produce user friendly output for a given enum, but do not
    /// want to stray from the normal naming convention, or do not have access to modify the indicated Enum.
    /// </remarks>
    public static string GetEnumDescription<T>(this T value)
      where T : struct
    {
      // The struct constraint admits any value type and does not limit T to enums.
      return EnumDescriptionCache<T>.GetDescription(value);
    }

    /// <summary>
    /// Gets the description attribute of the specified enum value, if present, or delegates to a method to provide a replacement value.
    /// </summary>
    /// <typeparam name="T">The enum type.</typeparam>
    /// <param name="value">The value to evaluate.</param>
    /// <param name="fallback">A delegate to generate a replacement value if no description is present</param>
    /// <returns><para>
    /// The defined <see cref="DescriptionAttribute.Description"/> value if the specified enum value has a
    /// description attribute defined; otherwise, the result of calling the <paramref name="fallback"/> method.</para></returns>
    /// <remarks>
    /// This extension is useful for when you need to produce user friendly output for a given enum, but do not
    /// want to stray from the normal naming convention, or do not have access to modify the indicated Enum.
    ///
    /// Unlike <see cref="GetEnumDescription{T}(T)" />, it is not possible to determine the difference between an omitted
    /// description and one that is defined but has been deliberately blanked out.
    /// </remarks>
    public static string GetEnumDescription<T>(this T value, Func<T, string> fallback)
      where T : struct
    {
      return EnumDescriptionCache<T>.GetDescriptionOr(value, fallback);
    }

    /// <summary>
    /// Returns the name of a given enum value.
    /// </summary>
    /// <typeparam name="T">The enum type.</typeparam>
    /// <param name="value">The enum value to get the name for.</param>
    /// <returns>The name of the enum.</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static string GetName<T>(this T value)
      where T : struct
    {
      return EnumNameCache<T>.GetName(value);
    }

    public static bool IsEnumBrowsable<T>(this T value)
      where T : struct
    {
      return EnumBrowsableCache<T>.IsBrowsable(value);
    }

    /// <summary>
    /// Converts a String to an enum value
    /// </summary>
    /// <typeparam name="T">Enum type to parse</typeparam>
    /// <param name="value">The string to parse.</param>
    /// <returns>The parsed string as an enum value.</returns>
    /// <remarks>
    /// This is a convenience extension to <see cref="Enum.Parse(Type, string)" /> which is case sensitive.
    /// </remarks>
    public static T Parse<T>(string value)
    {
      // Case is ignored here. A null or unknown name throws from Enum.Parse, while numeric text
      // and comma-separated names are accepted.
      return (T)Enum.Parse(typeof(T), value, true);
    }

    /// <summary>
    /// Convers a String to an enum value.
    /// </summary>
    /// <typeparam name="T">Enum type to parse</typeparam>
    /// <param name="value">The string to parse.</param>
    /// <param name="defaultValue">The value to return if the parse operation fails.</param>
    /// <returns>String parsed to an enum value, if successful; otherwise, the value of <paramref name="defaultValue"/>.</returns>
    /// <remarks>
    /// Note that unlike .NET's default Enum.Parse behaviour, this method defaults to not throwing an exception
    /// if the value cannot be parsed.
    /// </remarks>
    /// <example>
    /// The following example demonstrates parsing a string to an enum, overriding the specified mask as
    /// necessary.
    /// <code language="cs">
    /// public enum ValidDataTypes
    /// {
    ///   Invalid = -1,
    ///   String = 1,
    ///   Int = 2,
    ///   Double = 3,
    ///   Decimal = 4,
    /// }
    ///  
    /// private ValidDataType GetDataType()
    /// {
    ///   return EnumExtensions.Parse("double", ValidDataType.Invalid);
    /// }
    /// // data type would equal ValidDataType.Double
    /// </code>
    /// </example>
    public static T Parse<T>(string value, T defaultValue)
    {
      T returnedValue;

      // Any failure gives defaultValue, including null, empty, an unknown name, or a T that is not
      // an enum.
      if (!TryParse(value, out returnedValue))
      {
        returnedValue = defaultValue;
      }

      return returnedValue;
    }

    /// <summary>
    /// Converts a String to an enum value.
    /// </summary>
    /// <typeparam name="T">Enum type to parse</typeparam>
    /// <param name="value">The string to parse.</param>
    /// <param name="returnedValue">The parsed enum value</param>
    /// <returns><code>true</code> if the string was successfully parsed, otherwise <code>false</code>.</returns>
    /// <remarks>
    /// This is a convenience extension to <see cref="Enum.Parse(Type, string)" /> which is case sensitive.
    /// </remarks>
    /// <example>
    /// The following example demonstrates parsing a string to an enum.
    /// </example>
    /// <code language="cs">
    /// public enum ValidDataTypes
    /// {
    ///   String = 1,
    ///   Int = 2,
    /// }
    ///
    /// public DataType GetDataType(string value)
    /// {
    ///   if (!EnumExtensions.TryParse&lt;ValidDataTypes&gt;("string", out dateType))
    ///   {
    ///     dataType = ValidDataTypes.String;
    ///   }
    /// }
    /// </code>
    /// <seealso cref="TryParse{T}(string,bool,out T)" />
    public static bool TryParse<T>(string value, out T returnedValue)
    {
      // This overload ignores case.
      return TryParse(value, true, out returnedValue);
    }

    /// <summary>
    /// Converts a String to an enum value.
    /// </summary>
    /// <typeparam name="T">Enum type to parse</typeparam>
    /// <param name="value">The string to parse.</param>
    /// <param name="ignoreCase">Specifies whether to use case in the comparison.</param>
    /// <param name="returnedValue">The parsed enum value</param>
    /// <returns><code>true</code> if the string was successfully parsed, otherwise <code>false</code>.</returns>
    /// <remarks>
    /// This is a convenience extension to <see cref="Enum.Parse(Type,string)" /> however defaults to not throwing an exception
    /// if the value cannot be parsed.
    /// </remarks>
    /// <example>
    /// The following example demonstrates parsing a string to an enum.
    /// <code language="cs">
    ///  public enum ValidDataTypes
    /// {
    ///   String = 1,
    ///   Int = 2,
    /// }
    ///  
    /// public DataType GetDataType(string value)
    /// {
    ///   if (!EnumExtensions.TryParse&lt;ValidDataTypes&gt;("string", true, out dateType))
    ///   {
    ///     dataType = ValidDataTypes.String;
    ///   }
    /// }
    /// </code>
    /// </example>
    public static bool TryParse<T>(string value, bool ignoreCase, out T returnedValue)
    {
      bool result;

      // The out value starts at default(T), so a caller that gets false always sees default.
      returnedValue = default(T);
      result = false;

      if (value != null)
      {
        // trim any whitespace from start of the string
        // to cover entries in lists such as "valueA, valueB, valueC"
        // where ", " is our delimiter
        if (value.StartsWith(' '))
        {
          // The trim runs only when the text starts with a space, and then both ends are trimmed,
          // so text of spaces alone becomes empty.
          value = value.Trim();
        }

        // Empty text gives false without calling Enum.Parse.
        if (value.Length > 0)
        {
          // Every exception is swallowed and reported as false. Enum.Parse accepts numeric text,
          // so "5" succeeds even when no member has that value.
          try
          {
            returnedValue = (T)Enum.Parse(typeof(T), value, ignoreCase);
            result = true;
          }
          catch
          {
          }
        }
      }

      return result;
    }

    #endregion
  }
}
