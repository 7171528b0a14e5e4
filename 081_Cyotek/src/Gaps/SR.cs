/*
 * Fixed English messages for argument errors, held as compile-time constants that callers embed
 * directly. None has placeholders, so no formatting is needed.
 */
namespace Cyotek.WebCopy.CommandLineInterface
{
  /// <summary>
  /// Messages about the command line arguments.
  /// </summary>
  internal static class SR
  {
    #region Constants

    public const string ConfigurationNotRecognised = "The address or project file was not recognised.";

    public const string ConfigurationNotSpecified = "No address or project file was given.";

    public const string ErrorOutput = "Unable to write the output.";

    #endregion
  }
}
