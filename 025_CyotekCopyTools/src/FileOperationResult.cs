using System;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Encapsulates the results of processing a single <see cref="FileOperation"/>.
  /// </summary>
  public readonly struct FileOperationResult
  {
    #region Private Members

    /// <summary>
    /// Null when the operation completed without throwing.
    /// </summary>
    private readonly Exception _exception;

    private readonly FileOperation _operation;

    #endregion

    #region Constructors

    /// <summary>
    /// Builds a result with a null Exception.
    /// </summary>
    public FileOperationResult(FileOperation operation)
      : this(operation, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperationResult"/> structure.
    /// </summary>
    /// <param name="operation">The file operation to which this result pertains.</param>
    /// <param name="exception">The exception that was thrown, if any.</param>
    public FileOperationResult(FileOperation operation, Exception exception)
      : this()
    {
      _operation = operation;
      _exception = exception;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the exception that was thrown, if any.
    /// </summary>
    /// <value>
    /// The exception.
    /// </value>
    public Exception Exception
    {
      get { return _exception; }
    }

    /// <summary>
    /// Gets the file operation associated with this result.
    /// </summary>
    /// <value>
    /// The operation.
    /// </value>
    public FileOperation Operation
    {
      get { return _operation; }
    }

    #endregion
  }
}
