namespace Cyotek.Net
{
  // General RFC's: 959/1579/2228/2428
  // AUTH RFC: 2228/2577/4217

  /// <summary>
  /// Defines a value that indicates the kind of response received.
  /// </summary>
  public enum FtpResponseType
  {
    /// <summary>
    /// The response type of the command was not recognised
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// The requested action is being initiated; expect another reply before proceeding with a new command
    /// </summary>
    Initiated = 1,
    /// <summary>
    /// The requested action has been successfully completed
    /// </summary>
    Success = 2,
    /// <summary>
    /// The command has been accepted, but the requested action is being held in absence of some other command
    /// </summary>
    Waiting = 3,
    /// <summary>
    /// The command was not accepted and the requested action did not take place, but the error condition is temporary and the action may be requested again
    /// </summary>
    TemporaryError = 4,
    /// <summary>
    /// The command was not accepted and the requested action did not take place
    /// </summary>
    FatalError = 5,
    /// <summary>
    /// Protected reply
    /// </summary>
    Protected = 6
  }
}
