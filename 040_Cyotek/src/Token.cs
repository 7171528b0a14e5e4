/*
 * Token types a JSON reader can report. EOF is the zero value, so a default Token reads as end of
 * input.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;


namespace Cyotek
{
  [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1649:File name must match first type name", Justification = "Existing Code")]
  [Obfuscation(ApplyToMembers = true, Exclude = true)]
  internal enum Token
  {
    EOF,
    Identifier,
    Literal,
    OpenBrace,
    CloseBrace,
    OpenSquare,
    CloseSquare,
    Equal,
    Colon,
    SemiColon,
    Comma
  }
}
