/*
 * Both FindTypes overloads run a caller's predicate over the types that GetLoadableTypes returns,
 * one over a single assembly and one over every assembly loaded in the current AppDomain, and
 * gather the matches in assembly order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Cyotek
{
  /// <summary>Wrapper class for handling reflection operations</summary>
  public static class TypeHelper
  {
    #region Public Methods

    public static Type[] FindTypes(Assembly assembly, Predicate<Type> predicate)
    {
      List<Type> results;
      Type[] types;

      results = new List<Type>();

      types = assembly.GetLoadableTypes();

      results.AddRange(types.Where(t => predicate(t)));

      // With no matches the shared EmptyArray instance is returned rather than a new zero-length
      // array.
      return results.Count > 0 ? results.ToArray() : Collections.EmptyArray<Type>.Empty;
    }

    public static Type[] FindTypes(Predicate<Type> predicate)
    {
      List<Type> results;

      results = new List<Type>();

      foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
      {
        Type[] types;

        types = assembly.GetLoadableTypes();

        results.AddRange(types.Where(t => predicate(t)));
      }

      return results.Count > 0 ? results.ToArray() : Collections.EmptyArray<Type>.Empty;
    }
    #endregion Public Methods
  }
}
