/*
 * Internal enum whose zero member, Unknown, is its default value.
 */
namespace Cyotek.Net
{
  enum FtpParseIdType
  {
    Unknown = 0,
    Full = 1
  }
}
