using System.Collections.Generic;


namespace Cyotek.CopyTools
{
  /// <summary>
  /// Members run from doing nothing to deferring the whole profile; None is zero, so an unset
  /// action gives no retry.
  /// </summary>
  public enum RetryAction
  {
    /// <summary>
    /// No action is to be taken, the copy will not be retried, and the profile will fail
    /// </summary>
    None,

    /// <summary>
    /// Operation will be directly retried after a retry period as expired
    /// </summary>
    Retry,

    /// <summary>
    /// The profile will be re-queued, and retries when all profiles have been processed. Once the retry timer has expired
    /// </summary>
    Queue,
    AskAgain,
    Cancel,
    // no retry: the run goes on with the next operation
    Continue = None
  }
}
