/*
 * Internal enum of four explicit values; the default value is Unknown, which is zero.
 */
namespace Cyotek.Net
{
  enum FtpParseTimeType
  {
    Unknown = 0,
    Local = 1,
    RemoteMinute = 2,
    RemoteDay = 3
  }
}
