using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Looks for package assemblies in the search folders. It runs inside a temporary application
  /// domain (so the scanned files are not kept loaded) and leaves the file names it found in the
  /// domain's "$packages$" data slot.
  /// </summary>
  [Serializable]
  public class PackageFinder
  {
    #region Properties

    public string[] SearchPaths { get; set; }

    #endregion

    #region Methods

    public void FindPackages()
    {
      List<string> result;
      string root;
      string frameworkName;

      result = new List<string>();
      root = AppDomain.CurrentDomain.BaseDirectory;
      frameworkName = typeof(IApplication).Assembly.GetName().Name;

      foreach (string searchPath in this.SearchPaths ?? new string[0])
      {
        string path;

        path = Path.Combine(root, searchPath);

        if (Directory.Exists(path))
        {
          foreach (string fileName in Directory.GetFiles(path, "*.dll"))
          {
            if (IsPackage(fileName, frameworkName))
            {
              result.Add(fileName);
            }
          }
        }
      }

      AppDomain.CurrentDomain.SetData("$packages$", result);
    }

    private static bool IsPackage(string fileName, string frameworkName)
    {
      bool result;

      result = false;

      try
      {
        // A package is a managed assembly built against the framework; other libraries that sit
        // beside the packages are skipped.
        foreach (AssemblyName reference in Assembly.LoadFrom(fileName).GetReferencedAssemblies())
        {
          if (string.Equals(reference.Name, frameworkName, StringComparison.OrdinalIgnoreCase))
          {
            result = true;
            break;
          }
        }
      }
      catch (BadImageFormatException)
      {
        // not a managed assembly
      }
      catch (FileLoadException)
      {
      }

      return result;
    }

    #endregion
  }
}
