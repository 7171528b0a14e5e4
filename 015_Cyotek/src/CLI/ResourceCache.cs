using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Cyotek.CLI
{
  /// <summary>
  /// Reads embedded text resources, looking in the assembly of the given type and then in the
  /// assemblies of its base types, so a runner finds both its own help and the default one.
  /// Texts are kept once read.
  /// </summary>
  internal sealed class ResourceCache
  {
    #region Fields

    private static readonly Dictionary<string, string[]> _cache = new Dictionary<string, string[]>();

    private readonly Type _type;

    #endregion

    #region Constructors

    public ResourceCache(Type type)
    {
      _type = type;
    }

    #endregion

    #region Methods

    public IEnumerable<string> GetStringLines(string name)
    {
      string[] lines;

      lock (_cache)
      {
        if (!_cache.TryGetValue(name, out lines))
        {
          lines = this.ReadText(name).Replace("\r\n", "\n").Split('\n');
          _cache.Add(name, lines);
        }
      }

      return lines;
    }

    private string ReadText(string name)
    {
      for (Type type = _type; type != null; type = type.BaseType)
      {
        using (Stream stream = type.Assembly.GetManifestResourceStream(name))
        {
          if (stream != null)
          {
            using (StreamReader reader = new StreamReader(stream))
            {
              return reader.ReadToEnd().TrimEnd('\r', '\n');
            }
          }
        }
      }

      throw new FileNotFoundException("Resource not found.", name);
    }

    #endregion
  }
}
