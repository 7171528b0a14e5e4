/*
 * Kinds of undo entry: none, a single record, or a transaction.
 */
namespace Cyotek.ApplicationServices
{
  public enum UndoRecordType
  {
    None,

    Single,

    Multiple
  }
}
