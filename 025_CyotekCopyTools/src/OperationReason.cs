/*
 * Byte-backed enum of operation reasons; None, zero, is the default value.
 */
namespace Cyotek.CopyTools
{
  public enum OperationReason : byte
  {
    None,
    Newer,
    Missing,
    Archive,
    Forced,
    MultipleMove,
    Mirroring
  }
}
