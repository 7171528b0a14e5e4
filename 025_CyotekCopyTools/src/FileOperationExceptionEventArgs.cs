using System;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Represents the data passed along with an event raised when a file operation fails.
  /// </summary>
  public class FileOperationExceptionEventArgs : EventArgs
  {
    /// <summary>
    /// Null is stored as given. The constructor does not check either argument.
    /// </summary>
    private readonly Exception _exception;

    private readonly FileOperation _operation;

    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperationExceptionEventArgs" /> class.
    /// </summary>
    /// <param name="operation">The file operation.</param>
    /// <param name="exception">The exception.</param>
    public FileOperationExceptionEventArgs(FileOperation operation, Exception exception)
    {
      _operation = operation;
      _exception = exception;
    }

    #endregion

    /// <summary>
    /// For subclasses. Both Exception and Operation stay null.
    /// </summary>
    protected FileOperationExceptionEventArgs()
    {
    }

    #region Public Properties

    /// <summary>
    /// Gets the exception.
    /// </summary>
    /// <value>
    /// The exception.
    /// </value>
    public Exception Exception
    {
      get { return _exception; }
    }

    /// <summary>
    /// Gets the associated file operation.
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
