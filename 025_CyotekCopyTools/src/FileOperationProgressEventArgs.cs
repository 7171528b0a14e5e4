namespace Cyotek.CopyTools
{
  /// <summary>
  /// Represents the data passed along with an event reporting the progress of a file operation.
  /// </summary>
  public class FileOperationProgressEventArgs : FileOperationEventArgs
  {
    /// <summary>
    /// Percent is an int, while the byte counts are long so they can describe files larger than 2
    /// GB.
    /// </summary>
    private readonly int _percentComplete;

    private readonly long _processedBytes;

    private readonly long _totalBytes;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperationProgressEventArgs"/> class.
    /// </summary>
    /// <param name="operation">The file operation currently under way.</param>
    /// <param name="totalBytes">The total number of bytes to be copied.</param>
    /// <param name="processedBytes">The number of bytes that have been processed so far.</param>
    /// <param name="percentComplete">The percent of the file operation that has been completed.</param>
    public FileOperationProgressEventArgs(FileOperation operation, long totalBytes, long processedBytes, int percentComplete)
      : base(operation)
    {
      // All three values are stored as supplied. PercentComplete is not derived from the byte
      // counts, so nothing checks that 250 of 1000 bytes reports 25.
      this._processedBytes = processedBytes;
      this._totalBytes = totalBytes;
      this._percentComplete = percentComplete;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the percentage of the operation that has been completed.
    /// </summary>
    /// <value>
    /// The percent complete.
    /// </value>
    public int PercentComplete
    {
      get { return _percentComplete; }
    }

    /// <summary>
    /// Gets the number of bytes that have been processed so far.
    /// </summary>
    /// <value>
    /// The processed bytes.
    /// </value>
    public long ProcessedBytes
    {
      get { return _processedBytes; }
    }

    /// <summary>
    /// Gets the total number of bytes that are to be copied.
    /// </summary>
    /// <value>
    /// The total bytes.
    /// </value>
    public long TotalBytes
    {
      get { return _totalBytes; }
    }

    #endregion
  }
}
