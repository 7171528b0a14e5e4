/*
 * Hook for an object being filled from JSON. OnJsonField receives the reader and a field key and
 * returns a bool.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;


namespace Cyotek
{
  [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1649:File name must match first type name", Justification = "Existing Code")]
  [Obfuscation(ApplyToMembers = true, Exclude = true)]
  internal interface IJsonLoadField
  {
    bool OnJsonField(IJsonReader r, string key);
  }
}
