/*
 * The tokenizer constructor reads each attributed property's text from the tokenizer, converts it
 * with ConvertValue and assigns it, collecting failures instead of throwing. FindMatchingProperty
 * works the other way, mapping a switch name to its attribute and property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Cyotek.CLI
{
  /// <summary>
  /// Base for option classes: each public property marked with
  /// <see cref="CommandLineArgumentAttribute"/> is filled from the tokenizer. A value that cannot be
  /// converted to the property's type is recorded in <see cref="Errors"/> and the property keeps
  /// its default.
  /// </summary>
  public abstract class CommandLineOptions
  {
    #region Fields

    private readonly List<Exception> _errors;

    #endregion

    #region Constructors

    protected CommandLineOptions()
    {
      _errors = new List<Exception>();
    }

    protected CommandLineOptions(CommandLineTokenizer tokenizer)
      : this()
    {
      foreach (PropertyInfo property in this.GetType().GetProperties())
      {
        CommandLineArgumentAttribute attribute;
        string value;

        attribute = property.GetCustomAttribute<CommandLineArgumentAttribute>();

        // A positive Index takes precedence over names: with Files [a.txt, b.txt], Index 2 gives
        // b.txt and Index 3 gives null. Otherwise Name is tried, then ShortName, both ignoring
        // case through the tokenizer's dictionary. A null Name looks up an empty key, which the
        // tokenizer never stores, so the lookup falls through to ShortName.
        value = attribute == null ? null
          : attribute.Index > 0 ? (attribute.Index <= tokenizer.Files.Count ? tokenizer.Files[attribute.Index - 1] : null)
          : tokenizer.ContainsKey(attribute.Name ?? string.Empty) ? tokenizer[attribute.Name]
          : attribute.ShortName != null && tokenizer.ContainsKey(attribute.ShortName) ? tokenizer[attribute.ShortName]
          : null;

        // An absent switch leaves the property at its default, while a bare switch yields an empty
        // string that is still converted.
        if (value != null)
        {
          try
          {
            property.SetValue(this, ConvertValue(value, property.PropertyType));
          }
          catch (Exception ex)
          {
            // GetBaseException reports the innermost cause rather than a wrapping exception. The
            // message uses the property name when the attribute has no Name.
            _errors.Add(new ArgumentException(string.Format("Invalid value '{0}' for argument '{1}'.", value, attribute.Name ?? property.Name), ex.GetBaseException()));
          }
        }
      }
    }

    #endregion

    #region Properties

    public Exception[] Errors => _errors.ToArray();

    public bool HasErrors => _errors.Count != 0;

    #endregion

    #region Methods

    /// <summary>
    /// Returns the attribute whose name or short name matches <paramref name="key"/> (ignoring
    /// case), with its property, or null.
    /// </summary>
    public CommandLineArgumentAttribute FindMatchingProperty(string key, out PropertyInfo property)
    {
      foreach (PropertyInfo candidate in this.GetType().GetProperties())
      {
        CommandLineArgumentAttribute attribute;

        attribute = candidate.GetCustomAttribute<CommandLineArgumentAttribute>();

        if (attribute != null && (string.Equals(attribute.Name, key, StringComparison.OrdinalIgnoreCase) || string.Equals(attribute.ShortName, key, StringComparison.OrdinalIgnoreCase)))
        {
          property = candidate;
          return attribute;
        }
      }

      property = null;
      return null;
    }

    private static object ConvertValue(string value, Type type)
    {
      Type baseType;

      // Unwraps nullable types, so an int? property is converted as int.
      baseType = Nullable.GetUnderlyingType(type) ?? type;

      // A bare switch on a bool gives true, and "a.txt" for string[] gives a one-element array.
      // Enum names match in any case. Anything else goes through the type's converter with the
      // invariant culture, so "1.5" reads the same in every locale.
      return baseType == typeof(bool) && value.Length == 0 ? true
        : baseType == typeof(string[]) ? new[] { value }
        : baseType == typeof(Uri) ? new Uri(value, UriKind.RelativeOrAbsolute)
        : baseType.IsEnum ? Enum.Parse(baseType, value, true)
        : TypeDescriptor.GetConverter(baseType).ConvertFromInvariantString(value);
    }

    #endregion
  }
}
