using System;
using System.ComponentModel;
using Cyotek.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Keeps two bounded stacks; undoing an action pushes its reverse onto the redo stack and redoing
  /// pushes onto the undo stack, because the callbacks call Add again while an operation is
  /// running.
  /// </summary>
  public class UndoManager : Component
  {
    #region Constants

    public const int DefaultCapacity = 1000;

    #endregion Constants

    #region  Fields

    private static readonly object _eventCapacityChanged = new();

    private static readonly object _eventEnabledChanged = new();

    private static readonly object _eventRedoChanged = new();

    private static readonly object _eventStateChanged = new();

    private static readonly object _eventUndoChanged = new();

    /// <summary>
    /// Once the circular buffer is full, putting another record drops the oldest one, so history
    /// beyond Capacity is lost silently.
    /// </summary>
    private readonly CircularBuffer<IUndoRecord> _redoStack;

    private readonly CircularBuffer<IUndoRecord> _undoStack;

    private int _capacity;

    private UndoOperationType _currentOperation;

    private UndoTransaction _currentTransaction;

    private bool _enabled;

    #endregion  Fields

    #region Constructors

    /// <summary>
    /// Capacity is not checked here, unlike in the Capacity setter.
    /// </summary>
    public UndoManager(int capacity)
    {
      _enabled = true;
      _redoStack = new CircularBuffer<IUndoRecord>(capacity);
      _undoStack = new CircularBuffer<IUndoRecord>(capacity);
      _capacity = capacity;
    }

    public UndoManager()
      : this(DefaultCapacity)
    {
    }

    #endregion Constructors

    #region  Events

    /// <summary>
    ///   Occurs when the value of the <see cref="Capacity" /> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler CapacityChanged
    {
      add => Events.AddHandler(_eventCapacityChanged, value);
      remove => Events.RemoveHandler(_eventCapacityChanged, value);
    }

    /// <summary>
    ///   Occurs when the value of the <see cref="Enabled" /> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler EnabledChanged
    {
      add => Events.AddHandler(_eventEnabledChanged, value);
      remove => Events.RemoveHandler(_eventEnabledChanged, value);
    }

    /// <summary>
    ///   Occurs when the number of redo-able operations changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler RedoChanged
    {
      add => Events.AddHandler(_eventRedoChanged, value);
      remove => Events.RemoveHandler(_eventRedoChanged, value);
    }

    /// <summary>
    ///   Occurs when the redo or undo stack changes.
    /// </summary>
    [Category("Action")]
    public event EventHandler StateChanged
    {
      add => Events.AddHandler(_eventStateChanged, value);
      remove => Events.RemoveHandler(_eventStateChanged, value);
    }

    /// <summary>
    ///   Occurs when the number of undo-able operations changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler UndoChanged
    {
      add => Events.AddHandler(_eventUndoChanged, value);
      remove => Events.RemoveHandler(_eventUndoChanged, value);
    }

    #endregion  Events

    #region  Properties

    /// <summary>
    ///   Gets a value indicating whether an operation can be redone
    /// </summary>
    [Browsable(false)]
    public bool CanRedo => RedoCount != 0;

    /// <summary>
    ///   Gets a value indicating whether an operation can be undone
    /// </summary>
    [Browsable(false)]
    public bool CanUndo => UndoCount != 0;

    /// <summary>
    ///   Gets or sets the maximum number of undo-able operations.
    /// </summary>
    /// <exception cref="ArgumentException"><paramref name="value" /> is less than 1</exception>
    [Category("Behavior")]
    [DefaultValue(DefaultCapacity)]
    public int Capacity
    {
      get => _capacity;
      set
      {
        if (value < 1)
        {
          throw new ArgumentException("Value must be greater than zero.", nameof(value));
        }
        // The buffers are resized in OnCapacityChanged, so an override that skips the base call
        // leaves them at the old size.
        if (_capacity != value)
        {
          _capacity = value;
          OnCapacityChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    ///   Gets or sets a value indicating whether participating in an undo/redo environment
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(true)]
    public bool Enabled
    {
      get => _enabled;
      set
      {
        if (_enabled != value)
        {
          _enabled = value;
          OnEnabledChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    ///   Gets the number of redo operations until the redo stack is empty.
    /// </summary>
    public int RedoCount => _redoStack.Size;

    /// <summary>
    ///   Gets info about the next redo available.
    /// </summary>
    public UndoInformation RedoInformation
    {
      get
      {
        UndoInformation info;

        if (CanRedo)
        {
          IUndoRecord record;

          record = _redoStack.PeekLast();

          // RedoDescription is preferred when present; a transaction always reports null, so its
          // Description is used instead.
          info = new UndoInformation(record.RedoDescription ?? record.Description, record is UndoTransaction ? UndoRecordType.Multiple : UndoRecordType.Single);
        }
        else
        {
          info = UndoInformation.None;
        }

        return info;
      }
    }

    /// <summary>
    ///   Gets the number of undo operations until the undo stack is empty
    /// </summary>
    public int UndoCount => _undoStack.Size;

    /// <summary>
    ///   Gets info about the next undo available.
    /// </summary>
    public UndoInformation UndoInformation => !CanUndo ? UndoInformation.None : new UndoInformation(_undoStack.PeekLast());

    #endregion  Properties

    #region  Methods

    /// <overloads>
    ///   Adds an undo operation.
    /// </overloads>
    /// <summary>
    ///   Adds an undo operation
    /// </summary>
    /// <param name="operation">The operation.</param>
    /// <param name="data">The data.</param>
    public void Add<T>(UndoOperation<T> operation, T data)
    {
      Add(operation, data, string.Empty);
    }

    /// <summary>
    ///   Adds an undo operation
    /// </summary>
    /// <param name="operation">The operation to invoke when this action is undone.</param>
    /// <param name="data">The object to be processed by the operation.</param>
    /// <param name="description">A short description of this operation, which may be displayed as part of an undo or redo menu item.</param>
    public void Add<T>(UndoOperation<T> operation, T data, string description)
    {
      Add(operation, data, description, null);
    }

    /// <summary>
    ///   Adds a redo/undo record.
    /// </summary>
    public void Add<T>(UndoOperation<T> operation, T data, string description, string redoDescription)
    {
      if (_enabled)
      {
        if (operation == null)
        {
          throw new ArgumentNullException(nameof(operation));
        }

        CircularBuffer<IUndoRecord> stack;

        // During an undo the callback's record is the reverse action and belongs on the redo
        // stack; during a redo or a normal edit it goes on the undo stack.
        stack = _currentOperation == UndoOperationType.Undo ? _redoStack : _undoStack;

        // A new user edit (no operation running) discards the redo history, while records added
        // during undo or redo keep it.
        if (_currentOperation == UndoOperationType.None && CanRedo)
        {
          _redoStack.Clear();
          OnRedoChanged(EventArgs.Empty);
        }

        // Inside a transaction the record joins the transaction at the top of the target stack, so
        // StartTransaction must have pushed that placeholder first.
        if (_currentTransaction == null)
        {
          stack.Put(new UndoRecord<T>(operation, data, description, redoDescription));
        }
        else
        {
          ((UndoTransaction) stack.PeekLast()).AddOperation(new UndoRecord<T>(operation, data, description));
        }

        // An undo fills the redo stack and everything else fills the undo stack, so the matching
        // count event is raised.
        RaiseEvents(_currentOperation == UndoOperationType.Undo ? UndoOperationType.Redo : UndoOperationType.Undo, true);
      }
    }

    /// <summary>
    ///   Deletes all undo-able operations in both the undo and redo stack.
    /// </summary>
    public void Clear()
    {
      bool modified;
      bool canRedo;
      bool canUndo;

      canRedo = CanRedo;
      canUndo = CanUndo;
      // Flags are captured before clearing because CanUndo and CanRedo turn false afterwards;
      // StateChanged fires only if something was actually removed.
      modified = canUndo || canRedo;

      if (canUndo)
      {
        _undoStack.Clear();
        OnUndoChanged(EventArgs.Empty);
      }

      if (canRedo)
      {
        _redoStack.Clear();
        OnRedoChanged(EventArgs.Empty);
      }

      if (modified)
      {
        OnStateChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    ///   Ends the specified <see cref="UndoTransaction" />.
    /// </summary>
    /// <param name="transaction">The <see cref="UndoTransaction" /> to end.</param>
    public void EndTransaction(UndoTransaction transaction)
    {
      UndoOperationType lastOperation;

      lastOperation = _currentOperation;

      // The operation is reset before the transaction check, so Add calls after this count as new
      // edits even if the transaction did not match.
      _currentOperation = UndoOperationType.None;

      if (_currentTransaction == transaction)
      {
        _currentTransaction = null;

        // if no actions were added to this transaction, remove it from the stacks and notify of the change to UndoCount/RedoCount
        ClearLastEmptyTransaction(_undoStack, UndoOperationType.Undo);
        ClearLastEmptyTransaction(_redoStack, UndoOperationType.Redo);
      }

      RaiseEvents(lastOperation, true);
    }

    /// <summary>
    ///   Redoes the last action added to the redo stack.
    /// </summary>
    public void Redo()
    {
      if (CanRedo)
      {
        IUndoRecord record;

        // GetLast removes the record before it runs, so records added by its callback land on the
        // other stack without being mixed up with it.
        record = _redoStack.GetLast();

        PerformOperation(record, UndoOperationType.Redo);
      }
    }

    /// <overloads>
    ///   Starts a new undo/redo transaction.
    /// </overloads>
    /// <summary>
    ///   Starts a new undo/redo transaction.
    /// </summary>
    /// <param name="name">The name of the transaction.</param>
    /// <returns>
    ///   The started <see cref="UndoTransaction" />
    /// </returns>
    public UndoTransaction StartTransaction(string name)
    {
      return new UndoTransaction(this, name);
    }

    /// <summary>
    ///   Starts a new undo/redo transaction.
    /// </summary>
    /// <param name="transaction">The transaction to start</param>
    public void StartTransaction(UndoTransaction transaction)
    {
      // Only the outermost transaction is tracked; nested transactions are ignored and their
      // operations go into the outer one.
      if (_currentTransaction == null)
      {
        _currentTransaction = transaction;
        // Empty placeholders go on both stacks because it is not yet known which direction the
        // grouped callbacks will write to.
        _undoStack.Put(new UndoTransaction(this, transaction.Description));
        _redoStack.Put(new UndoTransaction(this, transaction.Description));
      }
    }

    /// <summary>
    ///   Undoes the last action added to the undo stack
    /// </summary>
    public void Undo()
    {
      if (CanUndo)
      {
        IUndoRecord record;

        record = _undoStack.GetLast();

        PerformOperation(record, UndoOperationType.Undo);
      }
    }

    /// <summary>
    ///   Raises the <see cref="CapacityChanged" /> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
    protected virtual void OnCapacityChanged(EventArgs e)
    {
      _redoStack.Capacity = _capacity;
      _undoStack.Capacity = _capacity;

      ((EventHandler) Events[_eventCapacityChanged])?.Invoke(this, e);
    }

    /// <summary>
    ///   Raises the <see cref="EnabledChanged" /> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
    protected virtual void OnEnabledChanged(EventArgs e)
    {
      // Toggling Enabled in either direction empties both stacks, since history recorded while
      // disabled would be incomplete.
      Clear();

      ((EventHandler) Events[_eventEnabledChanged])?.Invoke(this, e);
    }

    /// <summary>
    ///   Raises the <see cref="RedoChanged" /> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
    protected virtual void OnRedoChanged(EventArgs e)
    {
      ((EventHandler) Events[_eventRedoChanged])?.Invoke(this, e);
    }

    /// <summary>
    ///   Raises the <see cref="StateChanged" /> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
    protected virtual void OnStateChanged(EventArgs e)
    {
      ((EventHandler) Events[_eventStateChanged])?.Invoke(this, e);
    }

    /// <summary>
    ///   Raises the <see cref="UndoChanged" /> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
    protected virtual void OnUndoChanged(EventArgs e)
    {
      ((EventHandler) Events[_eventUndoChanged])?.Invoke(this, e);
    }

    private void ClearLastEmptyTransaction(CircularBuffer<IUndoRecord> stack, UndoOperationType operationType)
    {
      // Only the top record is checked, which is the placeholder StartTransaction just pushed.
      if (stack.Size != 0)
      {
        UndoTransaction record;

        record = stack.PeekLast() as UndoTransaction;

        if (record != null && record.Count == 0)
        {
          stack.GetLast();
          // State is not raised here; EndTransaction raises it once afterwards.
          RaiseEvents(operationType, false);
        }
      }
    }

    private void PerformOperation(IUndoRecord record, UndoOperationType operation)
    {
      try
      {
        _currentOperation = operation;

        // Replaying a transaction opens a new one so the reverse actions from each inner record
        // are grouped into a single step again.
        if (record is UndoTransaction transaction)
        {
          StartTransaction(transaction);
        }

        record.Execute();
      }
      finally
      {
        // Runs even if Execute throws, so the manager never stays stuck in Undo or Redo mode with
        // an open transaction.
        EndTransaction(_currentTransaction);
      }
    }

    private void RaiseEvents(UndoOperationType operation, bool includeState)
    {
      switch (operation)
      {
        case UndoOperationType.Undo: OnUndoChanged(EventArgs.Empty); break;
        case UndoOperationType.Redo: OnRedoChanged(EventArgs.Empty); break;
      }

      if (includeState)
      {
        OnStateChanged(EventArgs.Empty);
      }
    }

    #endregion  Methods
  }
}
