using System;
using System.Collections.Generic;
using System.Reflection;

namespace Cyotek
{
  /// <summary>
  /// Extension methods for working with the <see cref="T:System.Type"/> class.
  /// </summary>
  public static class TypeExtensions
  {
    #region Static Methods

    /// <summary>
    /// Determines whether this assembly is part of the .NET runtime or one of the system assemblies provided with Visual Studio.
    /// </summary>
    /// <param name="assembly">The assembly.</param>
    /// <returns><c>true</c> if the specified assembly is part of the framework or a system assembly; otherwise, <c>false</c>.</returns>
    public static bool IsSystemAssembly(this Assembly assembly)
    {
      string name;

      name = assembly.GetName().Name;

      // The check uses only the simple assembly name, matched by prefix or exact name without
      // regard to case.
      return
        name.StartsWith("Microsoft.", StringComparison.OrdinalIgnoreCase) ||
        name.StartsWith("System.", StringComparison.OrdinalIgnoreCase) ||
        name.StartsWith("VisualStudio.", StringComparison.OrdinalIgnoreCase) ||
        name.Equals("mscorlib", StringComparison.OrdinalIgnoreCase) ||
        name.Equals("DotNetOpenAuth", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Returns only the types that loaded. Any loader error is thrown away.
    /// </summary>
    public static Type[] GetLoadableTypes(this Assembly assembly)
    {
      ReflectionTypeLoadException exception;

      return assembly.GetLoadableTypes(out exception);
    }

    /// <summary>
    /// Gets the loadable types from an assembly, ignoring loader errors.
    /// </summary>
    /// <param name="assembly">The assembly.</param>
    /// <returns>An array of types, or an empty array.</returns>
    /// <remarks>
    /// <para>This method can be used to extract types from assemblies which may have loaded references which are not available or to otherwise just grab what it can instead of propagating an error.</para>
    /// </remarks>
    public static Type[] GetLoadableTypes(this Assembly assembly, out ReflectionTypeLoadException exception)
    {
      Type[] result;

      try
      {
        exception = null;

        // GetTypes throws ReflectionTypeLoadException when some types cannot load. The catch block
        // keeps the types that did load.
        result = assembly.GetTypes();
      }
      catch (ReflectionTypeLoadException ex)
      {
        exception = ex;

        // Types that failed to load appear as null entries, so they are filtered out. The
        // exception is still returned to the caller for inspection.
        result = ex.Types;
        if (result != null && result.Length > 0)
        {
          List<Type> types;

          types = new List<Type>(result.Length);

          for (int i = 0; i < result.Length; i++)
          {
            Type type;

            type = result[i];

            if (type != null)
              types.Add(type);
          }

          result = types.ToArray();
        }
        else
          result = Cyotek.Collections.EmptyArray<Type>.Empty;
      }

      return result;
    }

    /// <summary>
    /// Gets the types within an assembly implementing the given interface type.
    /// </summary>
    /// <typeparam name="T">The type to search for.</typeparam>
    /// <param name="assembly">The assembly to process.</param>
    /// <returns>An enumeration of the discovered types.</returns>
    public static IEnumerable<Type> GetTypes<T>(this Assembly assembly)
    {
      // Yields only public, non-abstract types that can be assigned to T. The search is lazy and
      // runs when the result is enumerated.
      Type search;
      Type[] types;

      search = typeof(T);
      types = assembly.GetLoadableTypes();

      foreach (Type type in types)
      {
        if (!type.IsAbstract && type.IsPublic && search.IsAssignableFrom(type))
          yield return type;
      }
    }

    public static bool IsAssignableTo<T>(this Type type)
    {
      return typeof(T).IsAssignableFrom(type);
    }

    #endregion
  }
}
