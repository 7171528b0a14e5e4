/*
 * Stores one undo step as a delegate plus the data it is called with; executing the record simply
 * invokes the delegate on that data.
 */
namespace Cyotek.ApplicationServices
{
  public class UndoRecord<T> : IUndoRecord
  {
    #region Fields

    private readonly T _data;

    private readonly string _description;

    private readonly UndoOperation<T> _operation;

    private readonly string _redoDescription;

    #endregion Fields

    #region Constructors

    public UndoRecord(UndoOperation<T> operation, T data, string description)
      : this(operation, data, description, null)
    {
    }

    public UndoRecord(UndoOperation<T> operation, T data, string description, string redoDescription)
      : this()
    {
      _operation = operation;
      _data = data;
      _description = description;
      _redoDescription = redoDescription;
    }

    /// <summary>
    /// Leaves every field at its default; the public constructors chain through it.
    /// </summary>
    protected UndoRecord()
    {
    }

    #endregion Constructors

    #region Properties

    public string RedoDescription => _redoDescription;

    protected T Data => _data;

    protected UndoOperation<T> Operation => _operation;

    #endregion Properties

    #region Methods

    public override string ToString()
    {
      // A null description shows as an empty string.
      return _description ?? string.Empty;
    }

    protected virtual void Execute()
    {
      _operation(_data);
    }

    /// <summary>
    /// The interface call forwards to the protected virtual Execute, so derived types can change
    /// what running the record does.
    /// </summary>
    void IUndoRecord.Execute()
    {
      Execute();
    }

    #endregion Methods

    #region Interfaces

    public string Description => _description;

    #endregion Interfaces
  }
}
