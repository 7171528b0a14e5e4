/*
 * Exposes four events whose handlers sit in the inherited Events list under static key objects, so
 * no per-event delegate fields are needed; the matching On methods fetch the combined delegate by
 * the same key and invoke it.
 */
namespace Cyotek.Windows.Forms
{
  using System.ComponentModel;

  partial class ProgressDialog
  {
    #region Events

    [Category("Action")]
    public event System.EventHandler Canceled
    {
      add => this.Events.AddHandler(_canceledKey, value);
      remove => this.Events.RemoveHandler(_canceledKey, value);
    }

    [Category("Action")]
    public event CancelEventHandler Canceling
    {
      add => this.Events.AddHandler(_cancelingKey, value);
      remove => this.Events.RemoveHandler(_cancelingKey, value);
    }

    [Category("Action")]
    public event System.EventHandler Paused
    {
      add => this.Events.AddHandler(_pausedKey, value);
      remove => this.Events.RemoveHandler(_pausedKey, value);
    }

    [Category("Action")]
    public event System.EventHandler Resumed
    {
      add => this.Events.AddHandler(_resumedKey, value);
      remove => this.Events.RemoveHandler(_resumedKey, value);
    }

    #endregion
  }
}
