using System;

namespace Cyotek.CopyTools.Migration
{
  /// <summary>
  /// Names of the settings file's root attributes.
  /// </summary>
  internal static class Schema
  {
    #region Nested Types

    internal static class ConfigurationAttributes
    {
      #region Constants

      public const string About = "about";

      public const string Edition = "edition";

      public const string Timestamp = "timestamp";

      public const string Version = "version";

      #endregion
    }

    #endregion
  }

  /// <summary>
  /// How a Zip destination writes its archive.
  /// </summary>
  [Flags]
  internal enum ZipCopyFlags
  {
    None = 0,
    StartNewFile = 1,
    DoNotUseDestinationForTemporaryArchive = 2
  }

  internal static class StringExtensions
  {
    #region Methods

    public static bool Contains(this string value, string other, StringComparison comparison)
    {
      return value.IndexOf(other, comparison) != -1;
    }

    #endregion
  }
}
