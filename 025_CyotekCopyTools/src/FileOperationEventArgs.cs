using System;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Represents the event raised when a file operation is processed.
  /// </summary>
  public class FileOperationEventArgs : EventArgs
  {
    private readonly FileOperation _operation;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperationEventArgs" /> class.
    /// </summary>
    /// <param name="operation">The file operation that has just been processed.</param>
    public FileOperationEventArgs(FileOperation operation)
    {
      _operation = operation;
    }

    /// <summary>
    /// For subclasses. Operation stays null, because the field is readonly and nothing else assigns
    /// it.
    /// </summary>
    protected FileOperationEventArgs()
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the file operation that has just been processed.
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
