/*
 * Byte-backed enum of file action kinds, where None, zero, is the default.
 */
namespace Cyotek.CopyTools
{
  internal enum FileActionKind : byte
  {
    None,
    Copy,
    Move,
    Delete
  }
}
