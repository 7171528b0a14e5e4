/*
 * Hook that receives the JSON writer through OnJsonWriting. It is the counterpart of IJsonWritten
 * and returns nothing.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;


namespace Cyotek
{
  [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1649:File name must match first type name", Justification = "Existing Code")]
  [Obfuscation(ApplyToMembers = true, Exclude = true)]
  internal interface IJsonWriting
  {
    void OnJsonWriting(IJsonWriter w);
  }
}
