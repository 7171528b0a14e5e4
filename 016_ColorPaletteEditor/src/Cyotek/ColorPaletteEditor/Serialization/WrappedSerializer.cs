/*
 * Adapts an external class to ColorContainerSerializer. The class qualifies if it is public and
 * non-abstract, has a name ending in "Serializer", does not itself derive from
 * ColorContainerSerializer, and exposes CanLoad/Load and/or Save methods and a string[] Extensions
 * property. LoadCustom scans the loaded assemblies that sit in a given directory, wraps each
 * qualifying type and registers it with SerializationManager. All members are found by reflection.
 * The constructor only probes signatures to set read/write options and swatch-name support.
 * CreateInstance creates the object and caches the methods on first use. A palette overload, which
 * also carries names, takes precedence over the plain one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.Serialization
{
  /// <summary>This class allows users to add support for custom persistence classes.</summary>
  public sealed class WrappedSerializer : ColorContainerSerializer
  {
    /// <summary>
    /// Member names looked up by reflection: Load, Save and CanLoad are matched as methods,
    /// Extensions as a property.
    /// </summary>
    private const string PROPERTY_CAN_LOAD = "CanLoad";

    private const string PROPERTY_EXTENSIONS = "Extensions";

    private const string PROPERTY_LOAD = "Load";

    private const string PROPERTY_SAVE = "Save";

    /// <summary>
    /// Exact parameter type lists a candidate method must match in count and order, except at the
    /// position given by paramArrayIndex.
    /// </summary>
    private static readonly Type[] _argsLoad;

    private static readonly Type[] _argsLoadPalette;

    private static readonly Type[] _argsSave;

    private static readonly Type[] _argsSavePalette;

    private static readonly Type[] _colorTypes;

    private readonly Type _type;

    private MethodInfo _canLoad;

    private MethodInfo _load;

    private MethodInfo _loadPalette;

    private MethodInfo _save;

    private MethodInfo _savePalette;

    private string[] _extensions;

    private object _instance;

    static WrappedSerializer()
    {
      _argsLoad = new[]
      {
        typeof (Stream)
      };
      // GetLoadPalette passes paramArrayIndex 1, so the second parameter is compared by element
      // type. A ref or out string[] parameter, whose element type is string[], passes; a plain
      // string[] parameter, whose element type is string, does not.
      _argsLoadPalette = new[]
      {
        typeof (Stream),
        typeof (string[])
      };
      _argsSave = new[]
      {
        typeof (Stream),
        typeof (Color[])
      };
      _argsSavePalette = new[]
      {
        typeof (Stream),
        typeof (Color[]),
        typeof (string[])
      };
      // Returned by PrimaryColorTypes.
      _colorTypes = new[]
      {
        typeof (Rgb8Color)
      };
    }

    /// <summary>
    /// Read is granted only when CanLoad(Stream) exists alongside a Load overload. Write is granted
    /// when either Save overload exists. Swatch names are reported only when the palette Load is
    /// present. Maximum is short.MaxValue, i.e. 32767 colors.
    /// </summary>
    public WrappedSerializer(Type type)
    {
      PersistenceOptions options = PersistenceOptions.None;

      if (HasLoad(type))
      {
        options |= PersistenceOptions.Read;
      }

      if (HasSave(type))
      {
        options |= PersistenceOptions.Write;
      }

      this._type = type;

      this.Name = type.GetDescription();
      this.PersistenceOptions = options;
      this.Minimum = 1;
      this.Maximum = short.MaxValue;
      this.FormatSupport = GetLoadPalette(type) == null ? FormatSupport.None : FormatSupport.SwatchNames;
    }

    /// <summary>
    /// Computed once and cached. The first read instantiates the wrapped type.
    /// </summary>
    public override string[] Extensions
    {
      get
      {
        if (this._extensions == null)
        {
          this._extensions = this.GetExtensions();
        }

        return this._extensions;
      }
    }

    public override IEnumerable<Type> PrimaryColorTypes
    {
      get { return _colorTypes; }
    }

    public Type Type
    {
      get { return this._type; }
    }

    /// <summary>
    /// All conditions must hold. For example, a public class CsvSerializer with bool
    /// CanLoad(Stream), Color[] Load(Stream) and a readable string[] Extensions property qualifies.
    /// The same class without Extensions, or with only Load and no CanLoad and no Save, does not.
    /// </summary>
    public static bool IsSerializer(Type type)
    {
      return type.IsPublic
             && !type.IsAbstract
             && type.Name.EndsWith("Serializer", StringComparison.OrdinalIgnoreCase)
             && !type.IsAssignableTo<ColorContainerSerializer>()
             && (HasLoad(type) || HasSave(type))
             && GetExtensionProperty(type) != null;
    }

    /// <summary>
    /// Only assemblies already loaded into the current AppDomain are examined; nothing is loaded
    /// from disk here. The directory of each assembly's Location must equal path as a string,
    /// ignoring case, so a trailing separator on path prevents any match.
    /// </summary>
    public static void LoadCustom(string path)
    {
      Assembly[] assemblies;

      assemblies = AppDomain.CurrentDomain.GetAssemblies();

      for (int index = 0; index < assemblies.Length; index++)
      {
        Assembly assembly;

        assembly = assemblies[index];

        // Dynamic assemblies are skipped because they have no file location.
        if (!assembly.IsDynamic)
        {
          if (string.Equals(Path.GetDirectoryName(assembly.Location), path, StringComparison.OrdinalIgnoreCase))
          {
            Type[] types;

            types = assembly.GetLoadableTypes();

            for (int i = 0; i < types.Length; i++)
            {
              Type type;

              type = types[i];

              if (IsSerializer(type))
              {
                WrappedSerializer serializer;

                serializer = new WrappedSerializer(type);

                SerializationManager.AddSerializer(serializer);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns false when the type has no CanLoad(Stream). The result is the wrapped method's bool,
    /// unboxed.
    /// </summary>
    public override bool CanDeserializeFrom(Stream stream)
    {
      this.CreateInstance();

      return this._canLoad != null && (bool) this._canLoad.Invoke(this._instance, new object[]
      {
        stream
      });
    }

    public override ColorContainer Deserialize(Stream stream)
    {
      Color[] colors;
      string[] names;

      this.CreateInstance();

      if (this._loadPalette != null)
      {
        object[] args;

        // The args array is kept in a variable because reflection writes the out/ref value back
        // into it. The names are then read from args[1] after the call.
        args = new object[]
        {
          stream,
          null
        };

        colors = (Color[]) this._loadPalette.Invoke(this._instance, args);
        names = (string[]) args[1];
      }
      else
      {
        colors = (Color[]) this._load.Invoke(this._instance, new object[]
        {
          stream
        });
        names = null;
      }

      ColorContainer result;

      result = new ColorContainer
      {
        Colors = new ColorCollection(colors)
      };

      // Names are applied by position: name i goes to color i. A null names array leaves the
      // colors with their default names.
      if (names != null)
      {
        for (int i = 0; i < names.Length; i++)
        {
          result.Colors[i].Name = names[i];
        }
      }

      return result;
    }

    public override void Serialize(Stream stream, ColorContainer container)
    {
      this.CreateInstance();

      if (this._savePalette != null)
      {
        ColorCollection flattened;
        Color[] colors;
        string[] names;

        // The container is flattened into one collection, and names is built parallel to it. For
        // three colors, names[0..2] hold the names of flattened[0..2].
        flattened = container.Flatten();
        colors = flattened.ToColorArray();
        names = new string[colors.Length];

        for (int i = 0; i < names.Length; i++)
        {
          names[i] = flattened[i].Name;
        }

        this._savePalette.Invoke(this._instance, new object[]
        {
          stream,
          colors,
          names
        });
      }
      else
      {
        Color[] colors;

        colors = container.Flatten().ToColorArray();

        this._save.Invoke(this._instance, new object[]
        {
          stream,
          colors
        });
      }
    }

    /// <summary>
    /// A Load method alone is not enough for reading; CanLoad(Stream) returning bool is also
    /// required.
    /// </summary>
    private static bool HasLoad(Type e)
    {
      return (GetLoadPalette(e) != null || GetLoad(e) != null)
             && GetCanLoad(e) != null;
    }

    private static bool HasSave(Type e)
    {
      return GetSavePalette(e) != null
             || GetSave(e) != null;
    }

    private static MethodInfo GetLoad(Type e)
    {
      return GetMethod(e, PROPERTY_LOAD, typeof(Color[]), _argsLoad);
    }

    private static MethodInfo GetSave(Type e)
    {
      return GetMethod(e, PROPERTY_SAVE, typeof(void), _argsSave);
    }

    private static MethodInfo GetCanLoad(Type e)
    {
      return GetMethod(e, PROPERTY_CAN_LOAD, typeof(bool), _argsLoad);
    }

    private static MethodInfo GetLoadPalette(Type e)
    {
      return GetMethod(e, PROPERTY_LOAD, typeof(Color[]), _argsLoadPalette, 1);
    }

    private static MethodInfo GetSavePalette(Type e)
    {
      return GetMethod(e, PROPERTY_SAVE, typeof(void), _argsSavePalette);
    }

    private static PropertyInfo GetExtensionProperty(Type e)
    {
      return GetProperty(e, PROPERTY_EXTENSIONS, typeof(string[]));
    }

    /// <summary>
    /// Returns the first instance property, public or not, whose name matches, whose type is
    /// exactly the requested type, and which is readable and not indexed. Returns null if there is
    /// none.
    /// </summary>
    private static PropertyInfo GetProperty(Type e, string name, Type returnType)
    {
      PropertyInfo[] properties;
      PropertyInfo result;
      int i;

      result = null;
      properties = e.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

      i = 0;

      while (i < properties.Length)
      {
        PropertyInfo p;

        p = properties[i];

        if (p.Name.Matches(name) && p.PropertyType == returnType && p.CanRead && p.GetIndexParameters().Length == 0)
        {
          result = p;
          break;
        }

        ++i;
      }

      return result;
    }

    /// <summary>
    /// Scans instance methods, public and non-public, in reflection order and returns the first
    /// whose name matches and whose return type is identical. Its parameter count must equal
    /// arguments.Length, and every parameter type must be equal, except at paramArrayIndex where
    /// the element type is compared. A null or empty arguments list only matches parameterless
    /// methods. If no method fits, the result is null.
    /// </summary>
    private static MethodInfo GetMethod(Type e, string name, Type returnType, Type[] arguments, int paramArrayIndex = -1)
    {
      MethodInfo[] methods;
      MethodInfo result;
      int i;

      result = null;
      methods = e.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

      i = 0;

      while (i < methods.Length)
      {
        MethodInfo m;

        m = methods[i];

        if (m.Name.Matches(name) && m.ReturnType == returnType)
        {
          ParameterInfo[] prms;
          bool isMatch;

          isMatch = false;
          prms = m.GetParameters();

          if (arguments == null || arguments.Length == 0)
          {
            // we're testing for an overload which doesn't accept parameters
            isMatch = prms.Length == 0;
          }
          else if (prms.Length == arguments.Length)
          {
            isMatch = true;

            for (int j = 0; j < prms.Length; j++)
            {
              Type p;

              p = prms[j].ParameterType;

              if (paramArrayIndex == j)
              {
                if (!p.HasElementType || p.GetElementType() != arguments[j])
                {
                  isMatch = false;
                  break;
                }
              }
              else if (p != arguments[j])
              {
                isMatch = false;
                break;
              }
            }
          }

          if (isMatch)
          {
            result = m;
            break;
          }
        }

        ++i;
      }

      return result;
    }

    /// <summary>
    /// Runs its body once: after _instance is set, later calls do nothing. Activator.CreateInstance
    /// needs a public parameterless constructor on the wrapped type. The plain Load and Save are
    /// only looked up when their palette counterparts are missing, so at most one method of each
    /// pair is cached.
    /// </summary>
    private void CreateInstance()
    {
      if (this._instance == null)
      {
        this._instance = Activator.CreateInstance(this._type);
        this._canLoad = GetCanLoad(this._type);
        this._loadPalette = GetLoadPalette(this._type);
        this._load = this._loadPalette == null ? GetLoad(this._type) : null;
        this._savePalette = GetSavePalette(this._type);
        this._save = this._savePalette == null ? GetSave(this._type) : null;
      }
    }

    /// <summary>
    /// The Extensions property is known to exist for types accepted by IsSerializer. Its value is
    /// read from the shared cached instance.
    /// </summary>
    private string[] GetExtensions()
    {
      this.CreateInstance();

      return (string[]) GetExtensionProperty(this._type).GetValue(this._instance, null);
    }
  }
}
