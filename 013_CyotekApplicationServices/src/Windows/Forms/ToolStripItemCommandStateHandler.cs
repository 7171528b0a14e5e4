using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Handles binding an object implementing <see cref="ICommand"/> to a <see cref="ToolStripItem"/> object, so that they are automatically synchronized
  /// </summary>
  /// <seealso cref="IDisposable" />
  public class ToolStripItemCommandStateHandler : IDisposable
  {
    #region Fields

    private readonly ICommand _command;

    private readonly ToolStripItem _item;

    private bool _disposed;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ToolStripItemCommandStateHandler"/> class.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="command">The command.</param>
    /// <exception cref="ArgumentNullException"></exception>
    public ToolStripItemCommandStateHandler(ToolStripItem item, ICommand command)
    {
      if (item == null)
      {
        throw new ArgumentNullException(nameof(item));
      }

      if (command == null)
      {
        throw new ArgumentNullException(nameof(command));
      }

      this._item = item;
      this._command = command;

      // Only menu items and buttons have a Checked state, so only they pass checks back to the
      // command. Other item types only take enabled and visible from it.
      if (this._item is ToolStripMenuItem menuItem)
      {
        menuItem.CheckedChanged += this.ToolStripMenuItemCheckedChanged;
      }
      else if (this._item is ToolStripButton toolStripToolBarItem)
      {
        toolStripToolBarItem.CheckedChanged += this.ToolStripMenuItemCheckedChanged;
      }

      // The command's event now holds a reference to this handler and its item, and keeps both
      // reachable until Dispose detaches it.
      this._command.StateChanged += this.CommandCommandChanged;
    }

    #endregion

    #region  Destructors

    /// <summary>
    /// Releases unmanaged resources and performs other cleanup operations before the
    /// <see cref="ToolStripItemCommandStateHandler" /> is reclaimed by garbage collection.
    /// </summary>
    ~ToolStripItemCommandStateHandler()
    {
      this.Dispose(false);
    }

    #endregion

    #region Interfaces

    #region IDisposable Members

    /// <summary>
    /// Gets a value indicating whether this instance has been disposed.
    /// </summary>
    /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public bool IsDisposed => this._disposed;

    /// <summary>
    /// Releases all resources used by this <see cref="ToolStripItemCommandStateHandler" />.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #endregion

    #region  Methods

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      if (!this._disposed)
      {
        if (disposing)
        {
          this._command.StateChanged -= this.CommandCommandChanged;

          if (this._item is ToolStripMenuItem menuItem)
          {
            menuItem.CheckedChanged -= this.ToolStripMenuItemCheckedChanged;
          }
          else if (this._item is ToolStripButton toolStripToolBarItem)
          {
            toolStripToolBarItem.CheckedChanged -= this.ToolStripMenuItemCheckedChanged;
          }
        }
      }

      // Set on every path, including the finalizer path, so later Dispose calls do nothing.
      this._disposed = true;
    }

    /// <summary>
    /// Synchronizes the control with the command's state
    /// </summary>
    protected virtual void UpdateState()
    {
      if (this._item is ToolStripMenuItem menuItem)
      {
        // State is a set of flags, and each item property follows its own bit. For example,
        // Checked|Visible gives a checked, disabled, visible item.
        menuItem.Checked = (this._command.State & VisualComponentState.Checked) != 0;
      }
      else if (this._item is ToolStripButton toolStripButton)
      {
        toolStripButton.Checked = (this._command.State & VisualComponentState.Checked) != 0;
      }

      this._item.Enabled = (this._command.State & VisualComponentState.Enabled) != 0;
      this._item.Visible = (this._command.State & VisualComponentState.Visible) != 0;
    }

    private void CommandCommandChanged(object sender, EventArgs e)
    {
      // The owning strip decides which thread may touch the item. An item not yet placed on a
      // strip has no Owner, so its state is applied on the thread that raised the event.
      Control control = this._item.Owner;

      if (control?.InvokeRequired == true)
      {
        // Invoke blocks until the owner's thread has applied the state.
        control.Invoke(new MethodInvoker(this.UpdateState));
      }
      else
      {
        this.UpdateState();
      }
    }

    /// <summary>
    /// Shared by menu items and buttons, since both raise CheckedChanged with the same signature.
    /// </summary>
    private void ToolStripMenuItemCheckedChanged(object sender, EventArgs e)
    {
      if (this._item is ToolStripMenuItem menuItem)
      {
        this._command.Checked = menuItem.Checked;
      }
      else if (this._item is ToolStripButton toolStripButton)
      {
        this._command.Checked = toolStripButton.Checked;
      }
    }

    #endregion
  }
}
