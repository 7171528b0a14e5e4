/*
 * Kinds of literal a JSON reader can report, with None first as the zero value.
 */
using System.Diagnostics.CodeAnalysis;


namespace Cyotek
{
  [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1649:File name must match first type name", Justification = "Existing Code")]
  internal enum LiteralKind
  {
    None,
    String,
    Null,
    True,
    False,
    SignedInteger,
    UnsignedInteger,
    FloatingPoint
  }
}
