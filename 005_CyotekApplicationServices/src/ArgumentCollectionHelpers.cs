/*
 * Fills an argument collection with a fixed set of default entries and expands a template string
 * against such a collection. Each key is the prefix plus a resource string, and most values are
 * the title plus a resource string. Entries go in only through AddArgument, so keys the caller
 * already set keep their values.
 */
using System;

namespace Cyotek.ApplicationServices
{
  internal static class ArgumentCollectionHelpers
  {
    #region Methods

    public static void AddArgumentDefaults(ArgumentCollection arguments, string prefix, string title)
    {
      // This extra entry is added only when the caller already supplied at least one argument, so
      // an empty collection gets just the five entries below.
      if (arguments.Count > 0)
        AddArgument(arguments, prefix + StringResources.GetString(31412), StringResources.GetString(31422));

      AddArgument(arguments, prefix + StringResources.GetString(31360), title + StringResources.GetString(31365));
      AddArgument(arguments, prefix + StringResources.GetString(31472), title + StringResources.GetString(31243));
      AddArgument(arguments, prefix + StringResources.GetString(31254), title + StringResources.GetString(31263));
      AddArgument(arguments, prefix + StringResources.GetString(31371), title + StringResources.GetString(31376));
      AddArgument(arguments, prefix + StringResources.GetString(31338), title + StringResources.GetString(31658));
    }

    public static void AddPrefixedArgument(ArgumentCollection arguments, string prefix, string title)
    {
      AddArgument(arguments, prefix + StringResources.GetString(31676), title + StringResources.GetString(31616));
    }

    private static void AddArgument(ArgumentCollection arguments, string key, string value)
    {
      if (!arguments.ContainsKey(key))
        arguments.Add(key, value);
    }

    public static string ExpandTemplate(string arguments, ArgumentCollection parameters)
    {
      // The merge runs first, so any %NAME% text that arrives through parameter values is also
      // expanded against the environment.
      return Environment.ExpandEnvironmentVariables(arguments.MailMerge(parameters, StringResources.GetString(31705), StringResources.GetString(31541)));
    }
    #endregion
  }
}
