namespace Cyotek.WebCopy.CommandLineInterface
{
  /// <summary>
  /// Exit codes of the command line client.
  /// </summary>
  internal enum ExitCode
  {
    Success = 0,

    DownloadNotSpecified = 1,

    UnsupportedProtocol = 2,

    ProjectFileNotFound = 3,

    InvalidProject = 4,

    WebException = 5,

    InvalidConfiguration = 6,

    InvalidOutput = 7
  }
}
