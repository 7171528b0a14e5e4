/*
 * Hook that receives the JSON reader through OnJsonLoading. It is the counterpart of IJsonLoaded
 * and returns nothing.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;


namespace Cyotek
{
  [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1649:File name must match first type name", Justification = "Existing Code")]
  [Obfuscation(ApplyToMembers = true, Exclude = true)]
  internal interface IJsonLoading
  {
    void OnJsonLoading(IJsonReader r);
  }
}
