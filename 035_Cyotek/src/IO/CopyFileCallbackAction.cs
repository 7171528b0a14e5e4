namespace Cyotek.IO
{
  /// <summary>
  /// Specifies options to take if the operations is progressing. Zero means the operation will continue. Use <c>CopyFileCallbackAction.Continue</c> for
  /// a more readable return value.
  /// </summary>
  public enum CopyFileCallbackAction
  {
    /// <summary>
    /// The callback routine should continue to next chunk. The operation will continue. 
    /// </summary>
    Continue = 0,

    /// <summary>
    /// The callback routine should cancel the operation entirely. The operation will fail with ERROR_REQUEST_ABORTED.
    /// </summary>
    Cancel = 1,

    /// <summary>
    /// The callback routine should stop copying the file and returns. The partly copied destination file is kept.
    /// </summary>
    Stop = 2,

    /// <summary>
    /// The callback routine is called back to perform a quiet copy. No further callbacks are expected.
    /// </summary>
    Quiet = 3
  }
}
