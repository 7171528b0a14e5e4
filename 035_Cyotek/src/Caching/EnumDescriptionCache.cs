using System;
using System.ComponentModel;
using System.Reflection;
using System.Text;

namespace Cyotek.Caching
{
  /// <summary>
  /// Provides helpers methods to enum types that utilize DescriptionAttribute
  /// </summary>
  /// <typeparam name="TEnum">The enum to decipher.</typeparam>
  /// <exception cref="System.ArgumentException">The specified type is not an enumeration.</exception>
  internal static class EnumDescriptionCache<TEnum> where TEnum : struct
  {
    #region Constants

    private const string FlagsSeparator = ", ";

    #endregion

    #region Static Fields

    private static readonly System.Collections.Generic.IDictionary<TEnum, string> _descriptions;

    #endregion

    #region Constructors

    static EnumDescriptionCache()
    {
      Type type;

      type = typeof(TEnum);

      if (!type.IsEnum)
      {
        throw new ArgumentException("Value must be an Enum");
      }

      string[] names;
      TEnum[] values;

      names = Enum.GetNames(type);
      values = (TEnum[])Enum.GetValues(type);

      _descriptions = new System.Collections.Generic.Dictionary<TEnum, string>();

      for (int i = 0; i < values.Length; i++)
      {
        string name;
        FieldInfo field;
        DescriptionAttribute attribute;
        string description;

        name = names[i];
        field = type.GetField(name);
        // A missing field leaves the attribute null, so the name is used as the description.
        attribute = field != null ? field.GetAttribute<DescriptionAttribute>() : null;

        if (attribute != null)
        {
          description = attribute.Description;
        }
        else
        {
          description = name;

          // A name written entirely in capitals is kept as it is. Other names are split into words
          // at capital letters.
          if (!description.IsUppercase())
          {
            description = description.ParseByCapitalLetters();
          }
        }

        // Aliases with the same value keep the first description, and the static constructor does
        // not throw on them.
        if (!_descriptions.ContainsKey(values[i]))
        {
          _descriptions.Add(values[i], description);
        }
      }
    }

    #endregion

    #region Static Methods
    /// <summary>
    /// Returns the description associated with the specified <paramref name="value" />.
    /// </summary>
    /// <param name="value">The enum value.</param>
    /// <returns>If a description is associated with the value, then returns the description; otherwise returns the result of ToString.</returns>
    /// <exception cref="ArgumentException">The specified type is not an enumeration.</exception>
    public static string GetDescription(TEnum value)
    {
      string description;

      if (!_descriptions.TryGetValue(value, out description))
      {
        // if the [Flags] attribute is set, try to resolve a combination
        if (typeof(TEnum).IsDefined(typeof(FlagsAttribute), false))
        {
          string[] names;
          string[] parts;
          Array values;
          StringBuilder result;
          bool failed;

          names = Enum.GetNames(typeof(TEnum));
          values = Enum.GetValues(typeof(TEnum));
          // Relies on Enum.ToString listing the set flags separated by ", ". For example,
          // Read|Write gives "Read, Write", which becomes two parts.
          parts = value.ToString().Split(FlagsSeparator);
          failed = false;
          result = StringBuilderCache.Acquire(16);

          // Parts are walked backwards and each is inserted at the front, so the descriptions keep
          // the order that ToString produced.
          for (int i = parts.Length - 1; i >= 0; i--)
          {
            int index;
            string partDescription;

            index = Array.IndexOf(names, parts[i]);

            // A part that is not a defined name (for example a leftover number) makes the whole
            // lookup fall back to ToString.
            if (index != -1 && _descriptions.TryGetValue((TEnum)values.GetValue(index), out partDescription))
            {
              if (result.Length != 0)
              {
                result.Insert(0, FlagsSeparator);
              }

              result.Insert(0, partDescription);
            }
            else
            {
              failed = true;
              break;
            }
          }

          if (!failed)
          {
            description = StringBuilderCache.ToStringAndRelease(result);
            // A successful combination is cached. The dictionary is not synchronised, so
            // concurrent callers can race on this write.
            _descriptions[value] = description; // cache result
          }
          else
          {
            description = value.ToString();
          }
        }
        else
        {
          description = value.ToString();
        }
      }

      return description;
    }

    /// <summary>
    /// Returns the cached description, or the result of lookup for values that are not cached; the
    /// lookup result is not stored.
    /// </summary>
    public static string GetDescriptionOr(TEnum value, Func<TEnum, string> lookup)
    {
      string description;

      if (!_descriptions.TryGetValue(value, out description))
      {
        description = lookup(value);
      }

      return description;
    }

    #endregion
  }
}
