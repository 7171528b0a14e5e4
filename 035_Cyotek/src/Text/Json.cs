/*
 * Keeps three registries keyed by Type: formatters, parsers, and the cached member lists that
 * reflection builds. Format and Write run a JsonWriter over a TextWriter. Parse builds a
 * JsonReader, which reads the first token at once, then asks it for the requested type and checks
 * for trailing data. The reader calls back here for registered parsers and for the members it
 * reads and writes. The static constructor fills the registries before any of this runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Cyotek.Text
{
  /// <summary>
  /// Parses JSON into objects and formats objects as JSON. On first use the classes of this
  /// assembly marked with JsonSetupAttribute register their formatters and parsers.
  /// </summary>
  public static class Json
  {
    #region Fields

    /// <summary>
    /// GetFormatter looks this up by exact key, so a formatter registered for one type is not
    /// returned for another type.
    /// </summary>
    private static readonly Dictionary<Type, Action<IJsonWriter, object>> _formatters = new Dictionary<Type, Action<IJsonWriter, object>>();

    /// <summary>
    /// Filled lazily by GetMembers and read and written only while GetMembers holds the lock on
    /// this dictionary.
    /// </summary>
    private static readonly Dictionary<Type, KeyValuePair<string, MemberInfo>[]> _members = new Dictionary<Type, KeyValuePair<string, MemberInfo>[]>();

    private static readonly Dictionary<Type, Func<IJsonReader, Type, object>> _parsers = new Dictionary<Type, Func<IJsonReader, Type, object>>();

    #endregion

    #region Constructors

    /// <summary>
    /// Runs once, before the first use of any Json member. Each type of this assembly carrying
    /// JsonSetupAttribute has its static methods with these two names invoked with no arguments. A
    /// type without one of the methods is simply passed over.
    /// </summary>
    static Json()
    {
      foreach (Type type in typeof(Json).Assembly.GetTypes())
      {
        // With inherit false, the attribute must be declared on the type itself, not on a base
        // class.
        if (type.IsDefined(typeof(JsonSetupAttribute), false))
        {
          type.GetMethod("RegisterFormatters", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.Invoke(null, null);
          type.GetMethod("RegisterParsers", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.Invoke(null, null);
        }
      }
    }

    #endregion

    #region Static Methods

    public static string Format(object value, JsonOptions options = JsonOptions.None)
    {
      StringWriter writer;

      writer = new StringWriter();

      Write(writer, value, options);

      return writer.ToString();
    }

    public static object Parse(TextReader reader, Type type, JsonOptions options = JsonOptions.None)
    {
      JsonReader jsonReader;
      object result;

      jsonReader = new JsonReader(reader, options);

      // An empty or whitespace-only input gives EOF as the first token. Only with
      // AllowEmptyOrNullValues does that become a null result instead of being handed to the
      // reader.
      if (jsonReader.CurrentToken == JsonToken.EOF && (options & JsonOptions.AllowEmptyOrNullValues) != 0)
      {
        result = null;
      }
      else
      {
        result = jsonReader.Parse(type);
        // Text after the root value is an error only with ErrorOnTrailingData or StrictParser.
        // Otherwise it is ignored.
        jsonReader.CheckTrailing();
      }

      return result;
    }

    public static object Parse(string text, Type type, JsonOptions options = JsonOptions.None)
    {
      return Parse(new StringReader(text), type, options);
    }

    public static T Parse<T>(TextReader reader, JsonOptions options = JsonOptions.None)
    {
      return (T)Parse(reader, typeof(T), options);
    }

    public static T Parse<T>(string text, JsonOptions options = JsonOptions.None)
    {
      return (T)Parse(new StringReader(text), typeof(T), options);
    }

    public static T ParseFile<T>(string fileName, JsonOptions options = JsonOptions.None)
    {
      // The reader is disposed when parsing returns or throws.
      using (TextReader reader = new StreamReader(fileName))
      {
        return Parse<T>(reader, options);
      }
    }

    public static void RegisterFormatter(Type type, Action<IJsonWriter, object> formatter)
    {
      // The indexer replaces any earlier entry, so the last registration for a type wins.
      _formatters[type] = formatter;
    }

    public static void RegisterFormatter<T>(Action<IJsonWriter, T> formatter)
    {
      // The wrapper casts the object back to T. A value of another type reaching it throws
      // InvalidCastException.
      RegisterFormatter(typeof(T), (w, o) => formatter(w, (T)o));
    }

    public static void RegisterParser(Type type, Func<IJsonReader, Type, object> parser)
    {
      _parsers[type] = parser;
    }

    public static void RegisterParser<T>(Func<IJsonReader, Type, T> parser)
    {
      RegisterParser(typeof(T), (r, t) => parser(r, t));
    }

    public static void Write(TextWriter writer, object value, JsonOptions options = JsonOptions.None)
    {
      // The writer stays open and belongs to the caller. It is flushed here only when the Flush
      // option is set.
      new JsonWriter(writer, options).WriteValue(value);

      if ((options & JsonOptions.Flush) != 0)
      {
        writer.Flush();
      }
    }

    public static void WriteFile(string fileName, object value, JsonOptions options)
    {
      // The StreamWriter replaces any existing file. Disposing it at the end of the using block
      // flushes the text.
      using (TextWriter writer = new StreamWriter(fileName))
      {
        Write(writer, value, options);
      }
    }

    /// <summary>
    /// Returns null when nothing is registered for the type.
    /// </summary>
    internal static Action<IJsonWriter, object> GetFormatter(Type type)
    {
      Action<IJsonWriter, object> result;

      _formatters.TryGetValue(type, out result);

      return result;
    }

    /// <summary>
    /// Public fields and public read/write properties not marked JsonExclude, keyed by their
    /// JsonAttribute key or else their own name.
    /// </summary>
    internal static KeyValuePair<string, MemberInfo>[] GetMembers(Type type)
    {
      KeyValuePair<string, MemberInfo>[] result;

      lock (_members)
      {
        // The check and the Add sit under the same lock, so two threads cannot both build and add
        // the same type.
        if (!_members.TryGetValue(type, out result))
        {
          List<KeyValuePair<string, MemberInfo>> members;

          members = new List<KeyValuePair<string, MemberInfo>>();

          // Only public instance members are considered. Methods and other member kinds pass
          // neither test below and are dropped.
          foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance))
          {
            PropertyInfo property;
            FieldInfo field;

            property = member as PropertyInfo;
            field = member as FieldInfo;

            // A field qualifies unless it is readonly. A property needs a public getter and a
            // public setter and must not be an indexer. Either way, JsonExclude on the member or
            // an inherited declaration removes it.
            if ((field != null && !field.IsInitOnly || property != null && property.GetGetMethod() != null && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
                && !member.IsDefined(typeof(JsonExcludeAttribute), true))
            {
              JsonAttribute attribute;

              attribute = (JsonAttribute)Attribute.GetCustomAttribute(member, typeof(JsonAttribute), true);

              // For example, [Json("id")] on a property named Identifier stores the key "id". A
              // missing or empty key falls back to the member name.
              members.Add(new KeyValuePair<string, MemberInfo>(string.IsNullOrEmpty(attribute?.Key) ? member.Name : attribute.Key, member));
            }
          }

          result = members.ToArray();
          _members.Add(type, result);
        }
      }

      return result;
    }

    internal static Type GetMemberType(MemberInfo member)
    {
      // Anything that is not a property is cast to FieldInfo, which holds for the members
      // GetMembers returns.
      return member is PropertyInfo property ? property.PropertyType : ((FieldInfo)member).FieldType;
    }

    internal static object GetMemberValue(MemberInfo member, object target)
    {
      return member is PropertyInfo property ? property.GetValue(target, null) : ((FieldInfo)member).GetValue(target);
    }

    /// <summary>
    /// Returns null when nothing is registered for the type.
    /// </summary>
    internal static Func<IJsonReader, Type, object> GetParser(Type type)
    {
      Func<IJsonReader, Type, object> result;

      _parsers.TryGetValue(type, out result);

      return result;
    }

    internal static void SetMemberValue(MemberInfo member, object target, object value)
    {
      if (member is PropertyInfo property)
      {
        property.SetValue(target, value, null);
      }
      else
      {
        ((FieldInfo)member).SetValue(target, value);
      }
    }

    #endregion
  }
}
