using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.Serialization
{
  /// <summary>
  /// Manages the discovery and loading of serializers.
  /// </summary>
  public static class SerializationManager
  {
    #region Static Fields

    private static readonly List<ColorContainerSerializer> _serializers;

    private static readonly List<ColorContainerSerializer> _readableProviders;

    private static readonly List<ColorContainerSerializer> _writableProviders;

    private static string _defaultOpenFilter;

    private static string _defaultSaveFilter;

    #endregion

    #region Constructors

    static SerializationManager()
    {
      _serializers = new List<ColorContainerSerializer>(16);
      _readableProviders = new List<ColorContainerSerializer>(16);
      _writableProviders = new List<ColorContainerSerializer>(16);
    }

    #endregion

    #region Static Properties

    public static IList<ColorContainerSerializer> All
    {
      get
      {
        // Discovery is lazy and repeats while the list is empty. If no serializer is found, every
        // access rescans the loaded assemblies.
        if (_serializers.Count == 0)
        {
          LoadSerializers();
        }

        return _serializers.AsReadOnly();
      }
    }

    /// <summary>
    /// Unlike All, this does not trigger discovery, so it is empty until All, GetSerializer,
    /// LoadPalette or the filters have been used, or a serializer has been added.
    /// </summary>
    public static IList<ColorContainerSerializer> ReadableProviders => _readableProviders.AsReadOnly();

    public static IList<ColorContainerSerializer> WritableProviders => _writableProviders.AsReadOnly();

    public static string DefaultOpenFilter
    {
      get
      {
        // The filters are cached once built. Adding a serializer later does not rebuild them, and
        // LoadSerializers only clears them.
        if (string.IsNullOrEmpty(_defaultOpenFilter))
        {
          CreateFilters();
        }

        return _defaultOpenFilter;
      }
    }

    public static string DefaultSaveFilter
    {
      get
      {
        if (string.IsNullOrEmpty(_defaultSaveFilter))
        {
          CreateFilters();
        }

        return _defaultSaveFilter;
      }
    }

    #endregion

    #region Static Methods

    public static void AddSerializer(ColorContainerSerializer serializer)
    {
      if (serializer == null)
      {
        throw new ArgumentNullException(nameof(serializer));
      }

      // Sorting after each add keeps all three lists in ordinal name order, which the "first match
      // wins" lookups rely on.
      InternalAddSerializer(serializer);
      SortSerializers();
    }

    /// <summary>
    /// Readable and writable are independent flags, so one serializer can be in both lists.
    /// </summary>
    private static void InternalAddSerializer(ColorContainerSerializer e)
    {
      _serializers.Add(e);

      // Do the least amount of work possible here, as this is called by LoadSerializers
      if ((e.PersistenceOptions & PersistenceOptions.Read) == PersistenceOptions.Read)
      {
        _readableProviders.Add(e);
      }

      if ((e.PersistenceOptions & PersistenceOptions.Write) == PersistenceOptions.Write)
      {
        _writableProviders.Add(e);
      }
    }

    /// <summary>
    /// Gets a <see cref="ColorContainerSerializer"/> for the given file.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <returns>The first color palette serializer which returns <see langword="true"/> for <see cref="ColorContainerSerializer.CanDeserializeFrom" />.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="fileName"/> is <see langword="null"/> or <see cref="string.Empty"/>.</exception>
    public static ColorContainerSerializer GetSerializer(string fileName)
    {
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      if (_serializers.Count == 0)
      {
        LoadSerializers();
      }

      // The extension guess is taken even when the file does not exist, so a name for a file not
      // yet created still resolves by extension alone.
      ColorContainerSerializer result = GetSerializerFromExtension(fileName);

      if (File.Exists(fileName))
      {
        if (result != null)
        {
          // extension-based detection doesn't always work, so check if
          // it can be loaded. If not, set to null and continue with
          // brute-force search
          if (!CanDeserializeFrom(fileName, result))
          {
            result = null;
          }
        }

        if (result == null)
        {
          // brute-force search; won't normally use this path unless we can't
          // find a serializer based on a file extension

          foreach (ColorContainerSerializer serializer in _readableProviders)
          {
            if (CanDeserializeFrom(fileName, serializer))
            {
              result = serializer;
              break;
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Attempts to load the contents of a file as a color palette.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <returns>A <see cref="ColorCollection"/> containing the loaded data.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="fileName"/> is <see langword="null"/> or <see cref="string.Empty"/>.</exception>
    /// <exception cref="FileNotFoundException"><paramref name="fileName"/> does not point to an existing file.</exception>
    /// <exception cref="ArgumentException">The specified file name does not correspond to any known color palette deserializer.</exception>
    public static ColorCollection LoadPalette(string fileName)
    {
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      // This check is repeated here because GetSerializer silently skips probing for a missing
      // file instead of failing.
      if (!File.Exists(fileName))
      {
        throw new FileNotFoundException(string.Format(Resources.CPE0c7e5, fileName), fileName);
      }

      ColorContainerSerializer serializer = GetSerializer(fileName);

      if (serializer == null)
      {
        throw new ArgumentException(string.Format(Resources.CPE14a74, fileName), nameof(fileName));
      }

      using (FileStream stream = File.OpenRead(fileName))
      {
        // Flatten collapses the deserialized container into a single ColorCollection. The stream
        // is closed before the result is returned.
        return serializer.Deserialize(stream).Flatten();
      }
    }

    /// <summary>
    /// Only public parameterless constructors count. Types that have other constructors but lack
    /// this one are skipped.
    /// </summary>
    private static bool CanCreateInstance(this Type type)
    {
      ConstructorInfo[] constructors;
      int index;
      ConstructorInfo constructor;
      bool result;

      constructors = type.GetConstructors();
      index = 0;
      result = false;

      while (index < constructors.Length)
      {
        constructor = constructors[index];

        if (constructor.IsPublic && constructor.GetParameters().Length == 0)
        {
          result = true;
          break;
        }

        index++;
      }

      return result;
    }

    public static void LoadSerializers()
    {
      // A reload discards any serializers added earlier through AddSerializer. The filters are
      // reset so they are rebuilt from the new set.
      _serializers.Clear();
      _readableProviders.Clear();
      _writableProviders.Clear();
      _defaultOpenFilter = null;
      _defaultSaveFilter = null;

      Type validType = typeof(ColorContainerSerializer);

      Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

      foreach (Assembly assembly in assemblies)
      {
        Type[] types = assembly.GetLoadableTypes();

        foreach (Type type in types)
        {
          // Only public, concrete types with a public parameterless constructor are created,
          // because Activator.CreateInstance(type) needs one.
          if (!type.IsAbstract && type.IsPublic && type.CanCreateInstance() && validType.IsAssignableFrom(type))
          {
            try
            {
              InternalAddSerializer((ColorContainerSerializer)Activator.CreateInstance(type));
            }
            catch
            {
              // there should be no issues with built-in serializers, but in the off chance that something goes awry with
              // 3rd party serializers, catch and ignore all errors during creation
            }
          }
        }
      }

      SortSerializers();
    }

    private static bool CanDeserializeFrom(string fileName, ColorContainerSerializer serializer)
    {
      using (FileStream stream = File.OpenRead(fileName))
      {
        return serializer.CanDeserializeFrom(stream);
      }
    }

    private static void CreateFilters()
    {
      StringBuilder open;
      StringBuilder save;
      StringBuilder all;
      List<string> allExtensions;

      open = new StringBuilder();
      save = new StringBuilder();
      all = new StringBuilder();

      allExtensions = new List<string>();

      if (_serializers.Count == 0)
      {
        // ensure we've got _some_ serializers available
        LoadSerializers();
      }

      foreach (ColorContainerSerializer serializer in _serializers)
      {
        string filter;
        string[] exts;

        all.Length = 0;
        exts = serializer.Extensions;

        for (int j = 0; j < exts.Length; ++j)
        {
          string extension = exts[j];

          if (!allExtensions.Contains(extension))
          {
            allExtensions.Add(extension);
          }

          if (all.Length != 0)
          {
            all.Append(";*.");
          }

          all.Append(extension);
        }

        // Builds the pair "Name (*.a;*.b)|*.a;*.b": a serializer with extensions "aco" and "act"
        // yields "Name (*.aco;*.act)|*.aco;*.act".
        filter = $"{serializer.Name} (*." + all + ")|*." + all;

        if ((serializer.PersistenceOptions & PersistenceOptions.Read) == PersistenceOptions.Read)
        {
          if (open.Length != 0)
          {
            open.Append('|');
          }

          open.Append(filter);
        }

        if ((serializer.PersistenceOptions & PersistenceOptions.Write) == PersistenceOptions.Write)
        {
          if (save.Length != 0)
          {
            save.Append('|');
          }

          save.Append(filter);
        }
      }

      if (allExtensions.Count != 0)
      {
        string allExts;

        allExts = string.Join(";*.", allExtensions.ToArray());

        // The combined entry is inserted at the front so it becomes the first, and so the default,
        // choice in the open dialog. Extensions listed by several serializers appear in it only
        // once.
        open.Insert(0, Resources.CPEea446 + allExts + "|*." + allExts + Resources.CPE3c40f);
      }

      // The separator is added only when something precedes it, so the entry from CPEae1dd is
      // always last and never gets a leading "|".
      if (open.Length != 0)
      {
        open.Append('|');
      }

      open.Append(Resources.CPEae1dd);

      _defaultOpenFilter = open.ToString();
      _defaultSaveFilter = save.ToString();
    }

    private static ColorContainerSerializer GetSerializerFromExtension(string fileName)
    {
      ColorContainerSerializer result = null;
      string extension = Path.GetExtension(fileName);

      if (!string.IsNullOrEmpty(extension))
      {
        // trim preceeding .
        extension = extension[0] == '.'
          ? extension.Substring(1)
          : extension;
      }

      // With no extension, the search runs with an empty or null string and only matches a
      // serializer whose Extensions list contains that value. The comparison is exact, so the case
      // of the extension must match.
      foreach (ColorContainerSerializer serializer in _readableProviders)
      {
        // Contains here is the LINQ extension on the string array.
        if (serializer.Extensions.Contains(extension))
        {
          result = serializer;
          // found, break out
          break;
        }
      }

      return result;
    }

    private static void SortSerializers()
    {
      // Ordinal comparison keeps the order culture-independent.
      _serializers.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
      _readableProviders.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
      _writableProviders.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
    }

    #endregion
  }
}
