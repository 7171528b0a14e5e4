/*
 * Holds message texts as compile-time constants. PathNotFound is a format string whose {0}
 * placeholder takes the path, so it has to go through string.Format before it is shown.
 */
namespace Cyotek
{
  /// <summary>
  /// Messages of the IO classes.
  /// </summary>
  internal static class StringLiterals
  {
    #region Constants

    public const string HasHeader = "The header has already been written.";

    public const string NoHeader = "The header has not been written.";

    public const string NoPath = "No path has been set.";

    public const string NotInRecord = "No record has been started.";

    public const string NotInRecordSet = "No record set has been started.";

    /// <summary>
    /// The escaped quotes put the path between double quotes in the message.
    /// </summary>
    public const string PathNotFound = "Could not find the path \"{0}\".";

    public const string SignatureMustBeFourCharacters = "The signature must be four characters long.";

    #endregion
  }
}
