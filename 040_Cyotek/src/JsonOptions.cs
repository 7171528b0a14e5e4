/*
 * Bit flags for JSON reading and writing. Several come in opposing pairs, such as WriteWhitespace
 * and DontWriteWhitespace, so either or neither flag can be set.
 */
using System.Diagnostics.CodeAnalysis;


namespace Cyotek
{
  [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1649:File name must match first type name", Justification = "Existing Code")]
  [System.Flags]
  internal enum JsonOptions
  {
    None = 0,
    WriteWhitespace = 1,
    DontWriteWhitespace = 2,
    StrictParser = 4,
    NonStrictParser = 8,
    Flush = 0x10,
    AutoSavePreviousVersion = 0x20,
    SavePreviousVersion = 0x40
  }
}
