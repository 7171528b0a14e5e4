/*
 * Keeps bounded undo and redo histories of records and replays them on request. Undo and Redo pop
 * the newest record, mark which operation is running and execute it. Any Add made during that
 * replay is routed to the opposite stack, so replaying an undo fills the redo stack and vice
 * versa. A new Add outside any replay wipes the redo history. Transactions push empty grouping
 * records onto both stacks, Add fills whichever one is the target, and ending the transaction
 * drops any that stayed empty.
 */
using System;
using System.ComponentModel;

namespace Cyotek.ApplicationServices.UndoRedo
{
  public class UndoManager
  {
    public const int DefaultCapacity = 1000;

    private static readonly object _eventCapacityChanged = new object();

    private static readonly object _eventEnabledChanged = new object();

    private static readonly object _eventRedoStackChanged = new object();

    private static readonly object _eventUndoStackChanged = new object();

    private readonly Collections.Generic.CircularBuffer<IUndoRecord> _redoStack;

    private readonly Collections.Generic.CircularBuffer<IUndoRecord> _undoStack;

    private int _capacity;

    private bool _enabled;

    /// <summary>
    /// Created only when the first handler subscribes through Events, so a manager with no
    /// listeners never allocates a list.
    /// </summary>
    private EventHandlerList _events;

    /// <summary>
    /// Both histories start empty with the same capacity, and recording starts enabled.
    /// </summary>
    public UndoManager(int capacity)
    {
      _enabled = true;
      _redoStack = new Collections.Generic.CircularBuffer<IUndoRecord>(capacity);
      _undoStack = new Collections.Generic.CircularBuffer<IUndoRecord>(capacity);
      _capacity = capacity;
    }

    public UndoManager()
      : this(DefaultCapacity)
    {
    }

    [Category("Property Changed")]
    public event EventHandler CapacityChanged
    {
      add { this.Events.AddHandler(_eventCapacityChanged, value); }
      // Removing a handler before any was added does nothing, rather than creating the list.
      remove
      {
        if (_events != null)
        {
          _events.RemoveHandler(_eventCapacityChanged, value);
        }
      }
    }

    [Category("Property Changed")]
    public event EventHandler EnabledChanged
    {
      add { this.Events.AddHandler(_eventEnabledChanged, value); }
      remove
      {
        if (_events != null)
        {
          _events.RemoveHandler(_eventEnabledChanged, value);
        }
      }
    }

    [Category("Property Changed")]
    public event EventHandler RedoStackChanged
    {
      add { this.Events.AddHandler(_eventRedoStackChanged, value); }
      remove
      {
        if (_events != null)
        {
          _events.RemoveHandler(_eventRedoStackChanged, value);
        }
      }
    }

    [Category("Property Changed")]
    public event EventHandler UndoStackChanged
    {
      add { this.Events.AddHandler(_eventUndoStackChanged, value); }
      remove
      {
        if (_events != null)
        {
          _events.RemoveHandler(_eventUndoStackChanged, value);
        }
      }
    }

    [Category("Behavior")]
    [DefaultValue(DefaultCapacity)]
    public int Capacity
    {
      get { return _capacity; }
      // Values below 1 are rejected, and setting the current value raises nothing. A real change
      // resizes both buffers through OnCapacityChanged before listeners are told.
      set
      {
        if (value < 1)
        {
          throw new ArgumentException("Value must be greater than zero.", "value");
        }

        if (_capacity != value)
        {
          _capacity = value;

          this.OnCapacityChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Behavior")]
    [DefaultValue(true)]
    public bool Enabled
    {
      get { return _enabled; }
      // Turning recording off discards both histories, raising their stack events, before
      // EnabledChanged fires. Turning it back on does not restore them.
      set
      {
        if (_enabled != value)
        {
          _enabled = value;

          if (!value)
          {
            this.Clear();
          }

          this.OnEnabledChanged(EventArgs.Empty);
        }
      }
    }

    public bool HasRedoOperations
    {
      get { return this.RedoOperationCount != 0; }
    }

    public bool HasUndoOperations
    {
      get { return this.UndoOperationCount != 0; }
    }

    public int RedoOperationCount
    {
      get { return _redoStack.Size; }
    }

    public int UndoOperationCount
    {
      get { return _undoStack.Size; }
    }

    /// <summary>
    /// Set by Undo and Redo while a replay runs, and read by Add to pick the target stack.
    /// </summary>
    protected OperationType CurrentOperation { get; set; }

    protected EventHandlerList Events
    {
      get { return _events ?? (_events = new EventHandlerList()); }
    }

    /// <summary>
    /// Only one transaction is open at a time. A nested StartTransaction is ignored, so its records
    /// join the outer transaction.
    /// </summary>
    private UndoTransaction CurrentTransaction { get; set; }

    public void Add<T>(UndoOperation<T> operation, T data)
    {
      this.Add(operation, data, string.Empty);
    }

    /// <summary>
    /// While recording is disabled the call is ignored entirely, so even a null operation is not
    /// reported.
    /// </summary>
    public void Add<T>(UndoOperation<T> operation, T data, string description)
    {
      Collections.Generic.CircularBuffer<IUndoRecord> targetStack;

      if (this.Enabled)
      {
        if (operation == null)
        {
          throw new ArgumentNullException("operation");
        }

        // During an undo, the records the replayed callback adds become redo entries. During a
        // redo or normal use they go to the undo stack.
        if (this.CurrentOperation == OperationType.Undo)
        {
          targetStack = _redoStack;
        }
        else
        {
          targetStack = _undoStack;
        }

        // Only a new action, not one made by a replay, invalidates the redo history. For example,
        // after undoing two edits, adding a third discards both redo entries.
        if (this.CurrentOperation == OperationType.None && this.HasRedoOperations)
        {
          _redoStack.Clear();

          this.OnRedoStackChanged(EventArgs.Empty);
        }

        // Inside a transaction the record is appended to the grouping record that StartTransaction
        // left on top of the target stack.
        if (this.CurrentTransaction == null)
        {
          targetStack.Put(new UndoRecord<T>(operation, data, description));
        }
        else
        {
          (targetStack.PeekLast() as UndoTransaction).AddOperation(new UndoRecord<T>(operation, data, description));
        }

        if (this.CurrentOperation == OperationType.Undo)
        {
          this.OnRedoStackChanged(EventArgs.Empty);
        }
        else
        {
          this.OnUndoStackChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Events fire only for stacks that actually held records.
    /// </summary>
    public void Clear()
    {
      if (this.HasUndoOperations)
      {
        _undoStack.Clear();

        this.OnUndoStackChanged(EventArgs.Empty);
      }

      if (this.HasRedoOperations)
      {
        _redoStack.Clear();

        this.OnRedoStackChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Ending any transaction other than the open one does nothing. Passing null while none is open
    /// still runs the cleanup; Undo and Redo rely on this after replaying a plain record.
    /// </summary>
    public void EndTransaction(UndoTransaction transaction)
    {
      if (this.CurrentTransaction == transaction)
      {
        this.CurrentTransaction = null;
        // Drops the grouping records that StartTransaction pushed if nothing was added to them, so
        // an empty transaction leaves no history.
        this.ClearLastEmptyTransaction(_undoStack, OperationType.Undo);
        this.ClearLastEmptyTransaction(_redoStack, OperationType.Redo);
      }
    }

    public string[] GetRedoStackInformation()
    {
      return this.GetStackInformation(_redoStack);
    }

    public string[] GetUndoStackInformation()
    {
      return this.GetStackInformation(_undoStack);
    }

    /// <summary>
    /// Pops the newest redo record and replays it with CurrentOperation set to Redo, so any records
    /// it adds land on the undo stack.
    /// </summary>
    public void Redo()
    {
      if (this.HasRedoOperations)
      {
        try
        {
          this.CurrentOperation = OperationType.Redo;

          IUndoRecord operation;

          operation = _redoStack.GetLast();
          // Reopening the popped transaction makes the records its replay adds gather into one new
          // transaction on the undo stack.
          if (operation is UndoTransaction)
          {
            this.StartTransaction(operation as UndoTransaction);
          }

          operation.Execute();
        }
        finally
        {
          // This runs even if a callback throws, so a failed replay does not leave the manager in
          // redo mode or with a transaction still open.
          this.CurrentOperation = OperationType.None;
          this.EndTransaction(this.CurrentTransaction);
          this.OnRedoStackChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// The returned object only identifies the transaction. Dispose it, or pass it to
    /// EndTransaction, to close it.
    /// </summary>
    public UndoTransaction StartTransaction(string name)
    {
      return new UndoTransaction(this, name);
    }

    /// <summary>
    /// CurrentTransaction is set before the grouping records are built, because the UndoTransaction
    /// constructor calls back into this method, and with the field already set that nested call
    /// does nothing. One grouping record goes on each stack because the target stack depends on
    /// which operation is running.
    /// </summary>
    public void StartTransaction(UndoTransaction transaction)
    {
      if (this.CurrentTransaction == null)
      {
        this.CurrentTransaction = transaction;

        _undoStack.Put(new UndoTransaction(this, transaction.Description));
        _redoStack.Put(new UndoTransaction(this, transaction.Description));
      }
    }

    /// <summary>
    /// Mirror of Redo: records added while it runs go to the redo stack.
    /// </summary>
    public void Undo()
    {
      if (this.HasUndoOperations)
      {
        try
        {
          this.CurrentOperation = OperationType.Undo;

          IUndoRecord operation;

          operation = _undoStack.GetLast();
          if (operation is UndoTransaction)
          {
            this.StartTransaction(operation as UndoTransaction);
          }

          operation.Execute();
        }
        finally
        {
          this.CurrentOperation = OperationType.None;
          this.EndTransaction(this.CurrentTransaction);
          this.OnUndoStackChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Resizes both buffers before notifying listeners. An override that skips the base call leaves
    /// the buffers at their old size.
    /// </summary>
    protected virtual void OnCapacityChanged(EventArgs e)
    {
      _redoStack.Capacity = this.Capacity;
      _undoStack.Capacity = this.Capacity;

      if (_events != null)
      {
        var handler = (EventHandler)_events[_eventCapacityChanged];

        if (handler != null)
        {
          handler(this, e);
        }
      }
    }

    protected virtual void OnEnabledChanged(EventArgs e)
    {
      if (_events != null)
      {
        var handler = (EventHandler)_events[_eventEnabledChanged];

        if (handler != null)
        {
          handler(this, e);
        }
      }
    }

    protected virtual void OnRedoStackChanged(EventArgs e)
    {
      if (_events != null)
      {
        var handler = (EventHandler)_events[_eventRedoStackChanged];

        if (handler != null)
        {
          handler(this, e);
        }
      }
    }

    protected virtual void OnUndoStackChanged(EventArgs e)
    {
      if (_events != null)
      {
        var handler = (EventHandler)_events[_eventUndoStackChanged];

        if (handler != null)
        {
          handler(this, e);
        }
      }
    }

    /// <summary>
    /// Only the top record is checked, and it is removed only if it is an empty transaction, with
    /// the matching stack event raised.
    /// </summary>
    private void ClearLastEmptyTransaction(Collections.Generic.CircularBuffer<IUndoRecord> stack, OperationType operationType)
    {
      if (stack.Size != 0)
      {
        UndoTransaction lastUndoOperation;

        lastUndoOperation = stack.PeekLast() as UndoTransaction;
        if (lastUndoOperation != null && lastUndoOperation.Count == 0)
        {
          stack.GetLast();

          switch (operationType)
          {
            case OperationType.Undo:
              this.OnUndoStackChanged(EventArgs.Empty);
              break;
            case OperationType.Redo:
              this.OnRedoStackChanged(EventArgs.Empty);
              break;
          }
        }
      }
    }

    /// <summary>
    /// Null descriptions become empty strings, and the order is whatever the buffer's enumerator
    /// yields.
    /// </summary>
    private string[] GetStackInformation(Collections.Generic.CircularBuffer<IUndoRecord> stack)
    {
      string[] data;
      int i;

      i = 0;
      data = new string[stack.Size];
      foreach (var operation in stack)
      {
        data[i] = operation.Description ?? string.Empty;
        i++;
      }

      return data;
    }
  }
}
