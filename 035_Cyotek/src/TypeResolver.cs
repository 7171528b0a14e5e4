using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Cyotek
{
  /// <summary>
  /// Provides methods for resolving type names into <see cref="Type"/> instances.
  /// </summary>
  public static class TypeResolver
  {
    #region Public Methods

    /// <summary>
    /// Resolves the specified type name into a <see cref="Type"/> instance.
    /// </summary>
    /// <param name="typeName">The type name to resolve.</param>
    /// <returns>The <see cref="Type"/> if it is found; otherwise, <c>null</c>.</returns>
    public static Type Resolve(string typeName)
    { 
      return Resolve(typeName, false);
    }

    /// <summary>
    /// Resolves the specified type name into a <see cref="Type"/> instance.
    /// </summary>
    /// <param name="typeName">The type name to resolve.</param>
    /// <param name="ignoreCase">if set to <c>true</c> the type name is case insensitive.</param>
    /// <returns>The <see cref="Type"/> if it is found; otherwise, <c>null</c>.</returns>
    public static Type Resolve(string typeName, bool ignoreCase)
    {
      return Resolve((Assembly)null, typeName, ignoreCase);
    }

    /// <summary>
    /// Resolves the specified type name into a <see cref="Type"/> instance.
    /// </summary>
    /// <param name="typeName">The type name to resolve.</param>
    /// <param name="option">One or more options that govern how the search is performed.</param>
    /// <returns>The <see cref="Type"/> if it is found; otherwise, <c>null</c>.</returns>
    public static Type Resolve(string typeName, TypeResolverOption option)
    {
      return Resolve(null, typeName, null, option);
    }

    /// <summary>
    /// Resolves the specified type name into a <see cref="Type"/> instance.
    /// </summary>
    /// <param name="assembly">The assembly to search in. If <c>null</c>, then all loaded assemblies are searched.</param>
    /// <param name="typeName">The type name to resolve.</param>
    /// <returns>The <see cref="Type"/> if it is found; otherwise, <c>null</c>.</returns>
    public static Type Resolve(Assembly assembly, string typeName)
    {
      return Resolve(assembly, typeName, false);
    }

    /// <summary>
    /// Resolves the specified type name into a <see cref="Type"/> instance.
    /// </summary>
    /// <param name="assembly">The assembly to search in. If <c>null</c>, then all loaded assemblies are searched.</param>
    /// <param name="typeName">The type name to resolve.</param>
    /// <param name="ignoreCase">if set to <c>true</c> the type name is case insensitive.</param>
    /// <returns>The <see cref="Type"/> if it is found; otherwise, <c>null</c>.</returns>
    public static Type Resolve(Assembly assembly, string typeName, bool ignoreCase)
    {
      return Resolve(assembly, typeName, ignoreCase ? TypeResolverOption.Loaded | TypeResolverOption.IgnoreCase : TypeResolverOption.Loaded);
    }

    /// <summary>
    /// Resolves the specified type name into a <see cref="Type"/> instance.
    /// </summary>
    /// <param name="typeName">The name of the type.</param>
    /// <param name="searchFolder">The search folder.</param>
    /// <param name="option">One or more options that govern how the search is performed.</param>
    /// <returns>The <see cref="Type" /> if it is found; otherwise, <c>null</c>.</returns>
    public static Type Resolve(string typeName, string searchFolder, TypeResolverOption option)
    {
      return Resolve(null, typeName, searchFolder, option);
    }

    /// <summary>
    /// Resolves the specified type name into a <see cref="Type" /> instance.
    /// </summary>
    /// <param name="assembly">The assembly to search in. If <c>null</c>, then all loaded assemblies are searched.</param>
    /// <param name="typeName">The type name to resolve.</param>
    /// <param name="option">One or more options that govern how the search is performed.</param>
    /// <returns>The <see cref="Type" /> if it is found; otherwise, <c>null</c>.</returns>
    public static Type Resolve(Assembly assembly, string typeName, TypeResolverOption option)
    {
      return Resolve(assembly, typeName, null, option);
    }
    #endregion

    #region Private Members

    /// <summary>
    /// Search order: the given assembly, then every other loaded assembly if Loaded is set, then a
    /// DLL on disk if External is set. The first match wins.
    /// </summary>
    private static Type Resolve(Assembly assembly, string typeName, string searchFolder, TypeResolverOption option)
    {
      Type resultType;
      StringComparison comparer;

      comparer = (option & TypeResolverOption.IgnoreCase) == TypeResolverOption.IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
      // With no assembly given the first step is skipped and only the option flags decide where to
      // search.
      resultType = assembly != null ? FindInAssembly(assembly, typeName, comparer) : null;
      
      if (resultType == null && (option & TypeResolverOption.Loaded) == TypeResolverOption.Loaded)
      {
        // The given assembly is excluded here because it was already searched above.
        resultType = FindInLoadedAssemblies(assembly, typeName, comparer);
      }

      if (resultType == null && (option & TypeResolverOption.External) == TypeResolverOption.External)
      {
        resultType = FindInExternalAssemblies(typeName, searchFolder, option);
      }

      return resultType;
    }

    private static Type FindInAssembly(Assembly assembly, string typeName, StringComparison comparer)
    {
      Type result = null;
      Type[] types;
      bool assemblyQualified;

      types = assembly.GetLoadableTypes();
      // Any comma means the name is compared with AssemblyQualifiedName, so it must match exactly,
      // including version, culture and public key token, not just the assembly name.
      assemblyQualified = typeName.Contains(',');

      for (int i = 0; i < types.Length; i++)
      {
        Type type;

        type = types[i];

        if (!assemblyQualified && string.Equals(type.FullName, typeName, comparer) || (assemblyQualified && string.Equals(type.AssemblyQualifiedName, typeName, comparer)))
        {
          result = type;
          break;
        }
      }
      return result;
    }

    private static Type FindInExternalAssemblies(string typeName, string searchFolder, TypeResolverOption option)
    {
      Type result = null;
      int comma;

      comma = typeName.IndexOf(',');
      if (comma != -1)
      {
        int comma2;

        comma2 = typeName.IndexOf(',', comma + 1);

        if (comma2 != -1)
        {
          string assemblyName;
          string assemblyPath;

          assemblyName = typeName.Substring(comma + 1, comma2 - (comma + 1)).Trim() + ".dll";

          assemblyPath = string.IsNullOrEmpty(searchFolder) ? null : Path.Combine(searchFolder, assemblyName);
          // The search folder is tried first, then the startup path; with no search folder only
          // the startup path is checked.
          if (!File.Exists(assemblyPath))
          {
            assemblyPath = Path.Combine(ApplicationEnvironment.StartupPath, assemblyName);
          }

          if (File.Exists(assemblyPath))
          {
            Assembly assembly;
            TypeResolverOption newOption;

            assembly = Assembly.LoadFile(assemblyPath);

            // Only IgnoreCase is carried over, so the recursive call searches just the loaded file
            // and cannot recurse back into external loading.
            newOption = ((option & TypeResolverOption.IgnoreCase) == TypeResolverOption.IgnoreCase) ? TypeResolverOption.IgnoreCase : 0;

            result = Resolve(assembly, typeName, newOption);
          }
        }
      }

      return result;
    }

    private static Type FindInLoadedAssemblies(Assembly assembly, string typeName, StringComparison comparer)
    {
      Assembly[] loadedAssemblies;
      Type result = null;

      loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();

      for (int i = 0; i < loadedAssemblies.Length; i++)
      {
        Assembly loadedAssembly;

        loadedAssembly = loadedAssemblies[i];
        if (assembly != loadedAssembly)
        {
          result = FindInAssembly(loadedAssembly, typeName, comparer);

          if (result != null)
          {
            break;
          }
        }
      }
      return result;
    }

    #endregion
  }
}
