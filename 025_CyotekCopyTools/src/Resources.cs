/*
 * Holds the library's fixed English messages as constants. Exception and error messages sit at the
 * top level, run-log texts in the nested Text class, and program service messages in
 * PackageResources. Entries with {0} and similar placeholders are format strings that need
 * matching arguments. Being const, the values are built into the code that uses them.
 */
namespace Cyotek.CopyTools
{
  /// <summary>
  /// Messages and run-log texts used by this library.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string ActionBuilder_Build_Null_profile_exception = "The profile to build actions for has not been set.";

    public const string Destination_Offline = "The destination '{0}' is not available.";

    public const string Error_NotFound = "Could not find '{0}'.";

    public const string PROFILE_MANAGER_ENDPOINT_NOT_FOUND = "The end point type '{0}' is not installed.";

    public const string Stream_Not_Readable = "The stream must be readable.";

    public const string Stream_Not_Seekable = "The stream must support seeking.";

    #endregion

    #region Nested Types

    /// <summary>
    /// Run-log texts.
    /// </summary>
    internal static class Text
    {
      #region Constants

      public const string ActionsEmptyError = "There was nothing to do.";

      public const string DestinationFileSystemNotConfigured = "The destination end point is not configured.";

      /// <summary>
      /// Placeholders are filled by String.Format. A call that passes fewer arguments than the
      /// highest index needs throws FormatException.
      /// </summary>
      public const string DispatchPrologue = "Running '{0}'";

      public const string OperationErrorSource = "The operation could not be completed.";

      public const string ProfileAborted = "The profile was stopped.";

      public const string ProfileDestination = "Destination:";

      public const string ProfileDestinationDescription = "destination";

      public const string ProfileFilterDestinationDescription = "exclusion";

      public const string ProfileFilterExclusions = "Exclusion filters:";

      public const string ProfileFilterInclusions = "Inclusion filters:";

      public const string ProfileKickoff = "Starting profile '{0}'";

      public const string ProfileNotConfiguredException = "The profile is not configured.";

      public const string ProfileRunnerAlreadyBusyException = "The profile runner is already running a profile.";

      public const string ProfileRunnerIsBusy = "The profile runner is busy.";

      /// <summary>
      /// ProfileSource holds a lower-case word like ProfileDestinationDescription. ProfileSummary
      /// holds the "Source:" heading that matches ProfileDestination.
      /// </summary>
      public const string ProfileSource = "source";

      public const string ProfileSummary = "Source:";

      /// <summary>
      /// Takes four arguments in order: the profile name, then the copied, deleted and error
      /// counts.
      /// </summary>
      public const string RunSummary = "Profile '{0}' finished: {1} copied, {2} deleted, {3} errors";

      public const string SourceFileSystemNotConfigured = "The source end point is not configured.";

      public const string VerifyCannotCompare = "The copied file could not be compared with its source.";

      public const string VerifyErrorComparing = "The copied file differs from its source.";

      #endregion
    }

    #endregion
  }

  /// <summary>
  /// Messages of the program services.
  /// </summary>
  internal static class PackageResources
  {
    #region Constants

    /// <summary>
    /// {0} takes the program's exit code.
    /// </summary>
    public const string ExecuteProgramServiceExecutionFailed = "The program exited with code {0}.";

    #endregion
  }
}
