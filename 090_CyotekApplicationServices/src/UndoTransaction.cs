/*
 * Groups several undo records into one step that runs them together. Constructing one hands it to
 * its owner, which opens it if none is open and pushes empty transactions onto both stacks to
 * collect added records; disposing ends it, so a using block brackets the changes.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  public class UndoTransaction : IUndoRecord, IDisposable
  {
    #region Fields

    private readonly Stack<IUndoRecord> _operations;

    private readonly UndoManager _owner;

    private string _description;

    #endregion Fields

    #region Constructors

    public UndoTransaction(UndoManager owner, string description)
    {
      _operations = new Stack<IUndoRecord>();
      _owner = owner;
      _description = description;

      _owner.StartTransaction(this);
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// The manager reads this when a transaction ends and drops the transaction if it holds zero
    /// records.
    /// </summary>
    public int Count => _operations.Count;

    protected Stack<IUndoRecord> Operations => _operations;

    protected UndoManager Owner => _owner;

    #endregion Properties

    #region Methods

    public void AddOperation(IUndoRecord operation)
    {
      _operations.Push(operation);
    }

    public override string ToString()
    {
      return _description ?? string.Empty;
    }

    protected virtual void Execute()
    {
      // Popping runs records newest first, so records added A then B execute B then A, and leaves
      // the transaction empty afterwards.
      while (_operations.Count != 0)
      {
        IUndoRecord record;

        record = _operations.Pop();

        record.Execute();
      }
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      _owner?.EndTransaction(this);
    }

    void IUndoRecord.Execute()
    {
      Execute();
    }

    #endregion Methods

    #region Interfaces

    /// <summary>
    /// Gets or sets the name of this transaction.
    /// </summary>
    /// <value>The name of the transaction.</value>
    public string Description
    {
      get => _description;
      protected set => _description = value;
    }

    /// <summary>
    /// Null makes the manager fall back to Description for redo text.
    /// </summary>
    string IUndoRecord.RedoDescription => null;

    #endregion Interfaces
  }
}
