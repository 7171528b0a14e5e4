/*
 * Help topic keys, a settings key and a StringBuilder extension used to join values with a
 * separator.
 */
namespace Cyotek.CopyTools.Editors
{
  internal static class Constants
  {
    #region Nested Types

    internal static class HelpTopics
    {
      #region Constants

      public const string ProfileEditorCopyMode = "PROFILES_COPY_MODE";

      public const string ProfileEditorSchedule = "PROFILES_SCHEDULE";

      #endregion
    }

    #endregion
  }

  internal static class SettingsNames
  {
    #region Constants

    public const string LogFilesPath = "LogFilesPath";

    #endregion
  }

  internal static class StringBuilderExtensions
  {
    #region Static Methods

    /// <summary>
    /// Appends the value, preceded by the separator when the builder already holds text.
    /// </summary>
    public static System.Text.StringBuilder AppendWithSeparator(this System.Text.StringBuilder builder, string value, string separator)
    {
      // For example, on an empty builder, "a" gives "a", and a following "b" with ", " gives "a,
      // b". Text already in the builder before the first call also counts, so a separator is added
      // after it.
      if (builder.Length != 0)
      {
        builder.Append(separator);
      }

      return builder.Append(value);
    }

    #endregion
  }
}
