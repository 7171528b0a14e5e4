using System;
using System.Reflection;

namespace Cyotek.Net.Http
{
  /// <summary>
  /// Builds a user agent string: "Product/version (OS) Name/version" from the entry assembly and the given one.
  /// </summary>
  public static class UserAgentBuilder
  {
    #region Static Methods

    public static string GetUserAgent(Assembly assembly)
    {
      Assembly entry;
      AssemblyName name;
      string result;

      entry = Assembly.GetEntryAssembly();
      name = assembly.GetName();
      result = "(" + Environment.OSVersion.VersionString + ") " + name.Name + "/" + name.Version;

      if (entry != null)
      {
        AssemblyProductAttribute product;

        product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(entry, typeof(AssemblyProductAttribute));

        result = (product?.Product ?? entry.GetName().Name) + "/" + entry.GetName().Version + " " + result;
      }

      return result;
    }

    #endregion
  }
}
