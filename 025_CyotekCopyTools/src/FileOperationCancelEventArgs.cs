using System.ComponentModel;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Represents the event data for a cancel event.
  /// </summary>
  public class FileOperationCancelEventArgs : CancelEventArgs
  {
    #region Private Member Declarations

    private FileOperation _operation;

    #endregion

    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOperationCancelEventArgs" /> class.
    /// </summary>
    /// <param name="operation">The file operation associated with the event.</param>
    public FileOperationCancelEventArgs(FileOperation operation)
    {
      _operation = operation;
    }

    /// <summary>
    /// Leaves Operation null until code in this assembly assigns it through the internal setter.
    /// Cancel starts as false, as in any CancelEventArgs.
    /// </summary>
    internal FileOperationCancelEventArgs()
    {
    }

    #region Public Properties

    /// <summary>
    /// Gets the file operation associated with the event.
    /// </summary>
    /// <value>
    /// The operation.
    /// </value>
    public FileOperation Operation
    {
      get { return _operation; }
      // Only code in this assembly can change the operation, so handlers cannot point the event at
      // a different one.
      internal set { _operation = value; }
    }

    #endregion

    #endregion
  }
}
