/*
 * Internal enum with explicit values; default(FtpParseSizeType) is Unknown, the zero member.
 */
namespace Cyotek.Net
{
  enum FtpParseSizeType
  {
    Unknown = 0,
    Binary = 1,
    Ascii = 2
  }
}
