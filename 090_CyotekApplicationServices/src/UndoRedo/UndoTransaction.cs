/*
 * Groups several undo records so they replay as one step. Constructing one immediately registers
 * it with the owning manager, and disposing it ends it there, so it suits a using block. The
 * instance the caller holds only identifies the transaction; its records are collected in separate
 * instances that the manager places on its stacks.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.ApplicationServices.UndoRedo
{
  public class UndoTransaction : IUndoRecord, IDisposable
  {
    private readonly Stack<IUndoRecord> _operations;

    private readonly UndoManager _owner;

    public UndoTransaction(UndoManager owner, string description)
    {
      _operations = new Stack<IUndoRecord>();
      _owner = owner;
      this.Description = description;

      this.Owner.StartTransaction(this);
    }

    public string Description { get; protected set; }

    public int Count
    {
      get { return this.Operations.Count; }
    }

    protected Stack<IUndoRecord> Operations
    {
      get { return _operations; }
    }

    protected UndoManager Owner
    {
      get { return _owner; }
    }

    public void AddOperation(IUndoRecord operation)
    {
      this.Operations.Push(operation);
    }

    public override string ToString()
    {
      return this.Description ?? string.Empty;
    }

    /// <summary>
    /// Popping replays the records newest first and leaves the transaction empty afterwards, so a
    /// second replay does nothing.
    /// </summary>
    protected virtual void Execute()
    {
      while (this.Operations.Count > 0)
      {
        IUndoRecord operation;

        operation = this.Operations.Pop();
        operation.Execute();
      }
    }

    public void Dispose()
    {
      if (this.Owner != null)
      {
        this.Owner.EndTransaction(this);
      }
    }

    void IUndoRecord.Execute()
    {
      this.Execute();
    }
  }
}
