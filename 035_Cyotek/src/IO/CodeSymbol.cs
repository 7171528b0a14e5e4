/*
 * Byte-sized tag values from 0 to 22; the writer names at the end alias earlier members, so
 * EndFile equals Unknown and Binary equals ByteArray and they compare equal.
 */
namespace Cyotek.IO
{
  /// <summary>
  /// The byte base type makes each member exactly one byte wide when cast.
  /// </summary>
  internal enum CodeSymbol : byte
  {
    Unknown = 0,

    ResultStart = 1,

    ResultEnd = 2,

    RecordStart = 3,

    RecordEnd = 4,

    Boolean = 5,

    Byte = 6,

    ByteArray = 7,

    ShortByteArray = 8,

    TinyByteArray = 9,

    Char = 10,

    Single = 11,

    Double = 12,

    Guid = 13,

    Int16 = 14,

    Int32 = 15,

    Int64 = 16,

    String = 17,

    ShortString = 18,

    TinyString = 19,

    DateTime = 20,

    Symbol21 = 21,

    Symbol22 = 22,

    // writer names for the same codes
    EndFile = Unknown,
    RecordSet = ResultStart,
    EndRecordSet = ResultEnd,
    Record = RecordStart,
    EndRecord = RecordEnd,
    Binary = ByteArray
  }
}
