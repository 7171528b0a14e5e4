/*
 * Finds the readable palette serializers in the loaded assemblies and uses them to build a
 * file-open filter and to pick a serializer for a given file. ReadableSerializers scans the
 * exported types of every loaded assembly. It creates an instance of each public, concrete
 * ColorContainerSerializer type that has a parameterless constructor, and keeps those whose
 * PersistenceOptions include Read. DefaultOpenFilter and GetSerializer both read the cached list,
 * so assemblies loaded after the first read are not included.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Cyotek.Drawing.Color
{
  /// <summary>
  /// Finds the palette formats (public <see cref="ColorContainerSerializer"/> types with a
  /// parameterless constructor) of the loaded assemblies, for opening palette files.
  /// </summary>
  public static class ColorContainerPersistenceSupport
  {
    #region Static Fields

    /// <summary>
    /// Built on first read and then reused for every later call.
    /// </summary>
    private static string _defaultOpenFilter;

    private static List<ColorContainerSerializer> _readableSerializers;

    #endregion

    #region Static Properties

    public static string DefaultOpenFilter
    {
      get
      {
        if (_defaultOpenFilter == null)
        {
          FileDialogFilterBuilder builder;

          builder = new FileDialogFilterBuilder();

          foreach (ColorContainerSerializer serializer in ReadableSerializers)
          {
            builder.Add(serializer.Name, serializer.Extensions);
          }

          // After one entry per format come a combined entry covering all of their extensions and
          // an entry for all files.
          builder.AddCombined("All Supported Palettes");
          builder.AddAllFiles();

          _defaultOpenFilter = builder.Filter;
        }

        return _defaultOpenFilter;
      }
    }

    private static List<ColorContainerSerializer> ReadableSerializers
    {
      get
      {
        if (_readableSerializers == null)
        {
          _readableSerializers = new List<ColorContainerSerializer>();

          foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
          {
            foreach (Type type in GetTypes(assembly))
            {
              // Only public, non-abstract types derived from ColorContainerSerializer with a
              // parameterless constructor qualify, because Activator.CreateInstance below needs
              // that constructor.
              if (type.IsPublic && !type.IsAbstract && typeof(ColorContainerSerializer).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
              {
                ColorContainerSerializer serializer;

                // An instance is needed only to read its PersistenceOptions; formats that cannot
                // read are dropped.
                serializer = (ColorContainerSerializer)Activator.CreateInstance(type);

                if ((serializer.PersistenceOptions & PersistenceOptions.Read) != 0)
                {
                  _readableSerializers.Add(serializer);
                }
              }
            }
          }
        }

        return _readableSerializers;
      }
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// Returns a format that reads the file: first one claiming its extension, else any that
    /// recognises its contents; <c>null</c> when none does.
    /// </summary>
    public static ColorContainerSerializer GetSerializer(string fileName)
    {
      string extension;

      // Path.GetExtension gives ".ACT" for "palette.ACT", which becomes "ACT" and is then compared
      // to each format's extensions ignoring case.
      extension = Path.GetExtension(fileName).TrimStart('.');

      // Formats that claim the extension are tried first, then every readable format in list
      // order. Each try opens the file to test its contents, and the first format that accepts it
      // is returned.
      return ReadableSerializers.Where(serializer => serializer.Extensions.Contains(extension, StringComparer.OrdinalIgnoreCase)).Concat(ReadableSerializers).FirstOrDefault(serializer => CanDeserializeFrom(serializer, fileName));
    }

    private static bool CanDeserializeFrom(ColorContainerSerializer serializer, string fileName)
    {
      bool result;

      // Only an IOException, such as a missing file, turns into false; other exceptions, such as
      // UnauthorizedAccessException, reach the caller.
      try
      {
        using (Stream stream = File.OpenRead(fileName))
        {
          result = serializer.CanDeserializeFrom(stream);
        }
      }
      catch (IOException)
      {
        result = false;
      }

      return result;
    }

    private static Type[] GetTypes(Assembly assembly)
    {
      Type[] result;

      try
      {
        result = assembly.GetExportedTypes();
      }
      catch (Exception)
      {
        // dynamic or unloadable assemblies have no types to offer
        result = Type.EmptyTypes;
      }

      return result;
    }

    #endregion
  }
}
