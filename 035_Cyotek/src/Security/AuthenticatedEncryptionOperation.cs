/*
 * Declares seven internal enumerations with explicit values; many members carry ordinal
 * placeholder names, so the numeric value is what identifies a member.
 */
namespace Cyotek.Security
{
  internal enum CipherMode
  {
    HGlobal = 0,

    CoTaskMem = 1
  }

  internal enum KeySize
  {
    File = 1,

    Second = 2,

    Third = 3,

    Fourth = 4,

    Fifth = 5
  }

  internal enum PaddingKind
  {
    First = 1,

    None = 2,

    Third = 3,

    Fourth = 4
  }

  internal enum HashKind
  {
    None = 0,

    Second = 1
  }

  internal enum ChainMode
  {
    Ignore = 0,

    Second = 1,

    Third = 2,

    Fourth = 3,

    Fifth = 4
  }

  /// <summary>
  /// Each member is a single distinct power of two.
  /// </summary>
  internal enum AccessFlags
  {
    First = 1,

    Second = 2,

    Third = 4,

    Fourth = 16,

    Fifth = 32,

    Sixth = 64,

    Seventh = 128,

    Safer = 256,

    Ninth = 512,

    Tenth = 1024,

    Eleventh = 2048
  }

  internal enum SignatureKind
  {
    Execute = 0,

    Second = 1
  }
}
