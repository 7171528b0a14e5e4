/*
 * Locates an assembly by display name in folders relative to the application base directory and
 * loads the first match. Each Resolve overload turns the display name into a file name, probes its
 * paths in order through ResolveCore and stops at the first hit. Names mentioning resources are
 * skipped and give null, and a miss is written to the debug output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Cyotek
{
  public static class AssemblyResolver
  {
    /// <summary>
    /// One probe location: a folder relative to the base directory, and whether its immediate
    /// subfolders are also probed when the folder itself lacks the file.
    /// </summary>
    public struct PathEntry
    {
      public readonly string Path;

      public readonly bool IncludeTopLevelFolders;

      public PathEntry(string path, bool includeTopLevelFolders)
      {
        Path = path;
        IncludeTopLevelFolders = includeTopLevelFolders;
      }
    }

    public static Assembly Resolve(string assemblyName, ICollection<PathEntry> resolvePaths)
    {
      Assembly result;

      result = null;

      // Unlike the other overloads, this test has no leading dot, so any name containing
      // "resources" anywhere is skipped.
      if (!assemblyName.Contains("resources"))
      {
        AssemblyName name;

        name = new AssemblyName(assemblyName);

        string fileName;

        fileName = name.Name + ".dll";

        foreach (PathEntry entry in resolvePaths)
        {
          result = ResolveCore(entry.Path, fileName);

          if (result == null && entry.IncludeTopLevelFolders)
          {
            // GetDirectories returns full paths, so Path.Combine in ResolveCore drops the base
            // directory for these and probes folder plus file name directly.
            foreach (string folder in Directory.GetDirectories(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, entry.Path)))
            {
              result = ResolveCore(folder, fileName);
              if (result != null)
                break;
            }
          }

          if (result != null)
            break;
        }

        if (result == null)
          System.Diagnostics.Debug.Print(string.Format("Unable to resolve {0}.dll", name));
      }

      return result;
    }

    public static Assembly Resolve(string assemblyName, ICollection<string> resolvePaths)
    {
      Assembly result;

      result = null;

      if (!assemblyName.Contains(".resources"))
      {
        AssemblyName name;

        name = new AssemblyName(assemblyName);

        string fileName;

        fileName = name.Name + ".dll";

        foreach (string path in resolvePaths)
        {
          result = ResolveCore(path, fileName);

          if (result != null)
            break;
        }

        if (result == null)
          System.Diagnostics.Debug.Print(string.Format("Unable to resolve {0}.dll", name));
      }

      return result;
    }

    public static Assembly Resolve(string assemblyName, string[] resolvePaths)
    {
      Assembly result;

      result = null;

      if (!assemblyName.Contains(".resources"))
      {
        AssemblyName name;

        name = new AssemblyName(assemblyName);

        string fileName;

        // This overload probes for an executable rather than a library.
        fileName = name.Name + ".exe";

        for (int i = 0; i < resolvePaths.Length; i++)
        {
          result = ResolveCore(resolvePaths[i], fileName);

          if (result != null)
            break;
        }

        if (result == null)
          System.Diagnostics.Debug.Print(string.Format("Unable to resolve {0}.dll", name));
      }

      return result;
    }

    private static Assembly ResolveCore(string path, string fileName)
    {
      Assembly result;
      string file;

      file = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path, fileName);

      if (File.Exists(file))
        result = Assembly.LoadFrom(file);
      else
        result = null;

      return result;
    }
  }
}
