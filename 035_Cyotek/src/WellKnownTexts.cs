/*
 * Constant unit suffixes for file sizes: B for bytes, decimal units from KB to EB, and binary
 * units spelt with an i, from KiB to EiB. As constants, their values are compiled into every place
 * that uses them.
 */
namespace Cyotek
{
  /// <summary>
  /// Unit names accepted when parsing file sizes; they match the suffixes FileSize writes.
  /// </summary>
  internal static class WellKnownTexts
  {
    #region Constants

    public const string BytesText = "B";

    public const string ExabytesText = "EB";

    public const string ExibibytesText = "EiB";

    public const string GibibytesText = "GiB";

    public const string GigabytesText = "GB";

    public const string KibibytesText = "KiB";

    public const string KilobytesText = "KB";

    public const string MebibytesText = "MiB";

    public const string MegabytesText = "MB";

    public const string PebibytesText = "PiB";

    public const string PetabytesText = "PB";

    public const string TerabytesText = "TB";

    public const string TibibytesText = "TiB";

    #endregion
  }
}
