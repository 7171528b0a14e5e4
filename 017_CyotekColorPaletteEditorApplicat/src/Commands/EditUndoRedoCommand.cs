/*
 * Base for the undo and redo commands. Each time the application raises FileChanged, the command
 * rebinds to the application's current UndoManager and listens to its StateChanged event. Every
 * state change re-evaluates Enabled from CanUndo or CanRedo, depending on the operation type fixed
 * at construction. Execute wraps the undo or redo call in Begin and EndTransaction on every view
 * that implements ITransactionalView.
 */
using System;
using Cyotek.ApplicationServices;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public abstract class EditUndoRedoCommand : PaletteCommand
  {
    #region Fields

    /// <summary>
    /// Fixed at construction, this chooses whether Execute calls Undo or Redo and whether Enabled
    /// follows CanUndo or CanRedo.
    /// </summary>
    private readonly UndoOperationType _type;

    /// <summary>
    /// This is replaced on every FileChanged, and stays null until the first FileChanged arrives.
    /// </summary>
    private UndoManager _undoManager;

    #endregion Fields

    #region Constructors

    protected EditUndoRedoCommand(string name, UndoOperationType type)
      : base(name)
    {
      _type = type;
    }

    #endregion Constructors

    #region Properties

    protected UndoOperationType Type => _type;

    protected UndoManager UndoManager => _undoManager;

    #endregion Properties

    #region Methods

    public override void Dispose()
    {
      IPaletteEditorApplication app;

      app = this.Application;

      if (app != null)
      {
        // Both subscriptions are released here, the FileChanged handler and then the StateChanged
        // handler, so neither the application nor the undo manager keeps calling into a disposed
        // command.
        app.FileChanged -= application_FileChanged;
      }

      this.Unhook();

      base.Dispose();
    }

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      UndoOperationType type;

      type = _type;

      base.Execute(commandSource, arguments);

      // Views start a transaction before the undo manager changes the palette and end it
      // afterwards, so they see the change as a single batch.
      this.PerformOnAllTransactionalViews(transactional => transactional.BeginTransaction());

      switch (type)
      {
        case UndoOperationType.Undo:
          _undoManager.Undo();
          break;

        case UndoOperationType.Redo:
          _undoManager.Redo();
          break;
      }

      this.PerformOnAllTransactionalViews(transactional => transactional.EndTransaction());
    }

    protected override void OnInitialize(StartupMode initializationMode)
    {
      base.OnInitialize(initializationMode);

      // Hooking here instead of in the constructor means the subscription is made only once
      // Application is available.
      this.Application.FileChanged += new EventHandler(this.application_FileChanged);
    }

    private void application_FileChanged(object sender, EventArgs e)
    {
      // The handler is detached from the previous undo manager first, so a replaced manager no
      // longer updates this command.
      this.Unhook();

      _undoManager = this.Application.UndoManager;

      if (_undoManager != null)
      {
        _undoManager.StateChanged += new EventHandler(this.undoManager_StateChanged);
      }

      this.UpdateControlState();
    }

    private void PerformOnAllTransactionalViews(Action<ITransactionalView> action)
    {
      foreach (IViewer viewer in ((IApplication)this.Application).Views)
      {
        ITransactionalView transactional;

        transactional = viewer.Interface as ITransactionalView;

        if (transactional != null)
        {
          action(transactional);
        }
      }
    }

    private void Unhook()
    {
      if (_undoManager != null)
      {
        // The new delegate compares equal to the one added in application_FileChanged, since both
        // have the same target and method, so removal succeeds.
        _undoManager.StateChanged -= new EventHandler(this.undoManager_StateChanged);
      }
    }

    private void undoManager_StateChanged(object sender, EventArgs e)
    {
      this.UpdateControlState();
    }

    private void UpdateControlState()
    {
      // While no undo manager is bound, Enabled keeps whatever value it already had.
      if (_undoManager != null)
      {
        bool enabled;

        enabled = _type == UndoOperationType.Undo
          ? _undoManager.CanUndo
          : _undoManager.CanRedo;

        this.Enabled = enabled;
      }
    }

    #endregion Methods
  }
}
