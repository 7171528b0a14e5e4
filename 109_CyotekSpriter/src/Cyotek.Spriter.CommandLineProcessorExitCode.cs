namespace Cyotek.Spriter
{
  /// <summary>
  /// Defines the exit codes for the command line processor.
  /// </summary>
  public enum CommandLineProcessorExitCode
  {
    /// <summary>
    /// Indicates that the processor ran successfully
    /// </summary>
    Success = 0,

    /// <summary>
    /// Indicates an invalid command line parameter was specified
    /// </summary>
    InvalidParameter,

    /// <summary>
    /// Indicates an invalid project file was specified
    /// </summary>
    InvalidProject,

    /// <summary>
    /// Indicates the processor could not load an image specified in a project file
    /// </summary>
    InvalidImage,

    /// <summary>
    /// Indicates a file could not be found
    /// </summary>
    FileNotFound,

    /// <summary>
    /// Indicates the project file specified no output
    /// </summary>
    NothingToProcess,

    /// <summary>
    /// Indicates an unhandled exception was reported
    /// </summary>
    Exception,

    /// <summary>
    /// Indicates the export process failed.
    /// </summary>
    ExportFailed
  }
}
