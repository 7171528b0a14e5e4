using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Cyotek.Collections;

namespace Cyotek
{
  /// <summary>
  /// Provides methods to populated file dialog filters
  /// </summary>
  public static class FileFormat
  {
    #region Static Fields

    /// <summary>
    /// Caches the default extension per enum value, boxed as the key; a value with no
    /// DefaultExtensionAttribute is cached as null so reflection is not repeated.
    /// </summary>
    private static readonly IDictionary<object, string> fileExtensions;

    /// <summary>
    /// Keyed by enum type plus extension without the leading dot, so the same extension can map to
    /// different formats in different enums.
    /// </summary>
    private static readonly IDictionary<PairedKey<RuntimeTypeHandle, string>, object> fileExtensionsToFormats;

    /// <summary>
    /// One lock guards every cache here; reads are done outside it, and writes re-check the key
    /// inside it so two racing callers cannot both add.
    /// </summary>
    private static readonly object lockObject;

    private static readonly IDictionary<RuntimeTypeHandle, string> openFilters;

    private static readonly IDictionary<object, bool> readableFormats;

    private static readonly IDictionary<RuntimeTypeHandle, string> saveFilters;

    private static readonly IDictionary<object, bool> writableFormats;

    #endregion Static Fields

    #region Constructors

    /// <summary>
    /// Creates every cache before any public method can run, so lookups never see a null
    /// dictionary.
    /// </summary>
    static FileFormat()
    {
      FileFormat.lockObject = new object();
      FileFormat.fileExtensions = new Dictionary<object, string>();
      FileFormat.fileExtensionsToFormats = new Dictionary<PairedKey<RuntimeTypeHandle, string>, object>();
      FileFormat.writableFormats = new Dictionary<object, bool>();
      FileFormat.readableFormats = new Dictionary<object, bool>();
      FileFormat.openFilters = new Dictionary<RuntimeTypeHandle, string>();
      FileFormat.saveFilters = new Dictionary<RuntimeTypeHandle, string>();
    }

    #endregion Constructors

    #region Public Methods

    /// <summary>
    /// Gets the list of extensions supported by the specified file format.
    /// </summary>
    /// <typeparam name="T">The enum type containing the format data.</typeparam>
    /// <param name="format">The format.</param>
    /// <returns>A comma separated list of extensions.</returns>
    public static string GetAllowedExtensions<T>(T format)
    {
      string result;
      FieldInfo field;
      Attribute[] attributes;
      // Looks up the enum field by name, which only works for values that name a single declared
      // member; a combined or undefined value gives a null field.
      field = format.GetType().GetField(format.ToString());
      attributes = Attribute.GetCustomAttributes(field, typeof(AllowedExtensionAttribute));

      if (attributes.Length > 0)
      {
        StringBuilder builder;

        builder = StringBuilderCache.Acquire(16);

        for (int i = 0; i < attributes.Length; i++)
        {
          AllowedExtensionAttribute attribute;

          // Comma goes between items only, so two extensions "png" and "jpg" give ".png,.jpg" with
          // no trailing separator.
          if (i > 0)
          {
            builder.Append(',');
          }
          attribute = (AllowedExtensionAttribute)attributes[i];
          builder.Append('.');
          builder.Append(attribute.Extension);
        }
        result = StringBuilderCache.ToStringAndRelease(builder);
      }
      else
      {
        // Null, not an empty string, signals a format with no AllowedExtensionAttribute.
        result = null;
      }

      return result;
    }
    
    /// <summary>
    /// Gets the default extension for the specified file format.
    /// </summary>
    /// <typeparam name="T">The enum type containing the format data.</typeparam>
    /// <param name="format">The format.</param>
    /// <returns>The extension for the specified format.</returns>
    public static string GetExtension<T>(T format)
    {
      string result;

      // The lookup runs before the lock, and the re-check inside the lock keeps a duplicate Add
      // from throwing when two threads miss at the same time.
      if (!FileFormat.fileExtensions.TryGetValue(format, out result))
      {
        DefaultExtensionAttribute attribute;
        FieldInfo field;

        field = format.GetType().GetField(format.ToString());
        attribute = Attribute.GetCustomAttribute(field, typeof(DefaultExtensionAttribute)) as DefaultExtensionAttribute;
        result = attribute?.Extension;

        lock (FileFormat.lockObject)
        {
          if (!FileFormat.fileExtensions.ContainsKey(format))
          {
            FileFormat.fileExtensions.Add(format, result);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Returns the format that matches the specified file extension.
    /// </summary>
    /// <typeparam name="T">The type of enumeration to locate the format.</typeparam>
    /// <param name="extension">The extension, with or without the leading '.'</param>
    /// <param name="defaultFormat">The default format.</param>
    /// <returns>The matching format or <paramref name="defaultFormat"/> if not found.</returns>
    public static T GetFormatFromExtension<T>(string extension,
                                              T defaultFormat)
    {
      object result;

      result = defaultFormat;

      if (!string.IsNullOrEmpty(extension))
      {
        // Strips one leading dot so ".png" and "png" share a cache key; the stored attribute
        // extensions are compared without dots.
        if (extension[0] == '.')
        {
          extension = extension.Substring(1);
        }
        PairedKey<RuntimeTypeHandle, string> key;
        Type type;
        type = typeof(T);
        key = PairedKey.Create(type.TypeHandle, extension);

        // A miss is cached too, so an unknown extension stores defaultFormat and later calls
        // return that stored default even if a different default is passed.
        if (!FileFormat.fileExtensionsToFormats.TryGetValue(key, out result))
        {
          result = defaultFormat;
          // The first enum value whose allowed extensions match wins, so declaration order decides
          // between formats that share an extension.
          foreach (T value in Enum.GetValues(type))
          {
            Attribute[] attributes;

            attributes = Attribute.GetCustomAttributes(value.GetType().GetField(value.ToString()), typeof(AllowedExtensionAttribute));

            if (FileFormat.IsMatch(attributes, extension))
            {
              result = value;
              break;
            }
          }

          lock (FileFormat.lockObject)
          {
            if (!FileFormat.fileExtensionsToFormats.ContainsKey(key))
            {
              FileFormat.fileExtensionsToFormats.Add(key, result);
            }
          }
        }
      }

      return (T)result;
    }

    /// <summary>
    /// Returns the format that matches the specified file name.
    /// </summary>
    /// <typeparam name="T">The type of enumeration to locate the format.</typeparam>
    /// <param name="fileName">The file name.</param>
    /// <param name="defaultFormat">The default format.</param>
    /// <returns>The matching format or <paramref name="defaultFormat"/> if not found.</returns>
    public static T GetFormatFromFileName<T>(string fileName,
                                             T defaultFormat)
    {
      // An empty name throws ArgumentNullException as well as null; a name with no extension gets
      // past this and falls back to defaultFormat.
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      return FileFormat.GetFormatFromExtension(Path.GetExtension(fileName), defaultFormat);
    }

    /// <summary>
    /// Gets the list of extensions supported for read operations.
    /// </summary>
    /// <typeparam name="T">The enum type containing the format data.</typeparam>
    /// <returns>An array of extensions.</returns>
    public static string[] GetOpenExtensions<T>()
      where T : struct
    {
      List<string> extensions;
      Type type;

      type = typeof(T);
      extensions = new List<string>();

      foreach (T value in Enum.GetValues(type))
      {
        // Only browsable, readable formats count, and duplicates across formats are dropped in
        // GetExtensions before the list is sorted.
        if (value.IsEnumBrowsable() && FileFormat.IsFormatReadable(value))
        {
          FileFormat.GetExtensions(extensions, type, value);
        }
      }

      extensions.Sort();

      return extensions.ToArray();
    }

    /// <summary>
    /// Gets a file dialog filter formatted as a string.
    /// </summary>
    /// <typeparam name="T">The enum type containing the format data.</typeparam>
    /// <returns>A string containing the populated filter.</returns>
    public static string GetOpenFilter<T>()
      where T : struct
    {
      Type type;
      RuntimeTypeHandle handle;
      string result;

      type = typeof(T);
      handle = type.TypeHandle;

      // The built filter is cached per enum type, so attribute changes at run time are not seen
      // after the first call.
      if (!FileFormat.openFilters.TryGetValue(handle, out result))
      {
        lock (FileFormat.lockObject)
        {
          FileDialogFilterBuilder builder;

          builder = new FileDialogFilterBuilder();

          // add  in the discovered open formats
          foreach (T value in Enum.GetValues(type))
          {
            if (value.IsEnumBrowsable() && FileFormat.IsFormatReadable(value))
            {
              FileFormat.AddOrInclude(type, builder, value);
            }
          }

          // add in options to open
          builder.AddCombined("Supported image files");

          builder.AddAllFiles();

          result = builder.ToString();

          if (!FileFormat.openFilters.ContainsKey(handle))
          {
            FileFormat.openFilters.Add(handle, result);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Gets the list of extensions supported for save operations.
    /// </summary>
    /// <typeparam name="T">The enum type containing the format data.</typeparam>
    /// <returns>An array of extensions.</returns>
    public static string[] GetSaveExtensions<T>()
      where T : struct
    {
      List<string> extensions;
      Type type;

      type = typeof(T);
      extensions = new List<string>();

      foreach (T value in Enum.GetValues(type))
      {
        if (value.IsEnumBrowsable() && FileFormat.IsFormatWritable(value))
        {
          FileFormat.GetExtensions(extensions, type, value);
        }
      }

      extensions.Sort();

      return extensions.ToArray();
    }


    /// <summary>
    /// Gets a file dialog filter formatted as a string.
    /// </summary>
    /// <typeparam name="T">The enum type containing the format data.</typeparam>
    /// <returns>A string containing the populated filter.</returns>
    public static string GetSaveFilter<T>()
      where T : struct
    {
      string result;
      Type type;
      RuntimeTypeHandle handle;

      type = typeof(T);
      handle = type.TypeHandle;

      if (!FileFormat.saveFilters.TryGetValue(handle, out result))
      {
        lock (FileFormat.lockObject)
        {
          FileDialogFilterBuilder builder;

          builder = new FileDialogFilterBuilder();

          // add in the discovered save formats
          foreach (T value in Enum.GetValues(type))
          {
            if (value.IsEnumBrowsable() && FileFormat.IsFormatWritable(value))
            {
              FileFormat.AddOrInclude(type, builder, value);
            }
          }

          // Unlike the open filter, no combined or all-files entry is added, since a save needs
          // one concrete format.
          result = builder.ToString();

          if (!FileFormat.saveFilters.ContainsKey(handle))
          {
            FileFormat.saveFilters.Add(handle, result);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Gets a value indicating whether the specified format can be read.
    /// </summary>
    /// <typeparam name="T">The enum type containing the format data.</typeparam>
    /// <param name="format">The format.</param>
    /// <returns>True if the format can be loaded, otherwise false.</returns>
    public static bool IsFormatReadable<T>(T format)
    {
      bool result;

      if (!FileFormat.readableFormats.TryGetValue(format, out result))
      {
        // Readable means the field carries a ReadAttribute; a value without it is cached as false.
        result = Attribute.GetCustomAttribute(format.GetType().GetField(format.ToString()), typeof(ReadAttribute)) is ReadAttribute;

        lock (FileFormat.lockObject)
        {
          if (!FileFormat.readableFormats.ContainsKey(format))
          {
            FileFormat.readableFormats.Add(format, result);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Gets a value indicating whether the specified format can be written.
    /// </summary>
    /// <typeparam name="T">The enum type containing the format data.</typeparam>
    /// <param name="format">The format.</param>
    /// <returns>True if the format can be saved, otherwise false.</returns>
    public static bool IsFormatWritable<T>(T format)
    {
      bool result;

      if (!FileFormat.writableFormats.TryGetValue(format, out result))
      {
        result = Attribute.GetCustomAttribute(format.GetType().GetField(format.ToString()), typeof(WriteAttribute)) is WriteAttribute;

        lock (FileFormat.lockObject)
        {
          if (!FileFormat.writableFormats.ContainsKey(format))
          {
            FileFormat.writableFormats.Add(format, result);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Formats with no allowed extensions are skipped, so the dialog filter never gets an entry
    /// without a pattern.
    /// </summary>
    private static void AddOrInclude<T>(Type type,
                                        FileDialogFilterBuilder builder,
                                        T value)
      where T : struct
    {
      Attribute[] attributes;
      FieldInfo field;

      field = type.GetField(value.ToString());
      attributes = Attribute.GetCustomAttributes(field, typeof(AllowedExtensionAttribute));

      if (attributes.Length > 0)
      {
        FileFormat.Add(value, builder, attributes);
      }
    }

    private static void Add<T>(T @enum,
                               FileDialogFilterBuilder builder, Attribute[] attributes)
      where T : struct
    {
      string[] extensions;

      extensions = new string[attributes.Length];

      for (int i = 0; i < attributes.Length; i++)
      {
        extensions[i] = ((AllowedExtensionAttribute)attributes[i]).Extension;
      }

      // The enum description becomes the filter's display text.
      builder.Add(@enum.GetEnumDescription(), extensions, false);
    }

    private static bool IsMatch(Attribute[] attributes,
                                string extension)
    {
      bool result;

      result = false;

      for (int j = 0; j < attributes.Length; j++)
      {
        // Case-insensitive, so "PNG" and "png" both match.
        if (string.Equals(((AllowedExtensionAttribute)attributes[j]).Extension, extension, StringComparison.OrdinalIgnoreCase))
        {
          result = true;
          break;
        }
      }

      return result;
    }

    private static void GetExtensions<T>(List<string> extensions,
                                         Type type,
                                         T value)
      where T : struct
    {
      Attribute[] attributes;
      FieldInfo field;

      field = type.GetField(value.ToString());
      attributes = Attribute.GetCustomAttributes(field, typeof(AllowedExtensionAttribute));
      for (int i = 0; i < attributes.Length; i++)
      {
        AllowedExtensionAttribute attribute;

        attribute = (AllowedExtensionAttribute)attributes[i];
        // Contains is case-sensitive, so "PNG" and "png" from different formats would both be
        // kept.
        if (!extensions.Contains(attribute.Extension))
        {
          extensions.Add(attribute.Extension);
        }
      }
    }


    #endregion Private Methods
  }
}
