/*
 * Base for commands that follow the history state of the active window. Each state refresh first
 * unhooks the previous navigator and disables the command, then lets the base class recompute its
 * state. It then takes the active window as an IHistoryNavigator, if it implements that interface,
 * and subscribes to its CanGoBackChanged and CanGoForwardChanged events. After that, a change in
 * either flag triggers UpdateState even when the active window stays the same.
 */
using System;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoBind]
  public abstract class HistoryDocumentCommand : WindowComponentCommand
  {
    #region  Fields

    private IHistoryNavigator _navigator;

    #endregion

    #region  Constructors

    protected HistoryDocumentCommand(IApplication application, string name)
      : base(application, name, WindowType.Window)
    {
      // The command starts disabled until a state refresh has looked for a navigator.
      this.Enabled = false;
    }

    #endregion

    #region  Properties

    protected IHistoryNavigator Navigator
    {
      get
      {
        return _navigator;
      }
    }

    #endregion

    #region  Methods

    protected virtual void OnNavigatorStateChanged(EventArgs e)
    {
      this.UpdateState();
    }

    /// <summary>
    /// Sealed, so derived commands cannot change this order. The old navigator's events are
    /// detached before the state is recomputed, and the new navigator is hooked only afterwards.
    /// </summary>
    protected sealed override void SetState()
    {
      this.UnhookNavigator();
      base.SetState();
      this.HookNavigator();
    }

    private void HandleNavigatorStateChanged(object sender, EventArgs e)
    {
      this.OnNavigatorStateChanged(e);
    }

    private void HookNavigator()
    {
      // The as cast yields null for a window that does not implement IHistoryNavigator, which
      // leaves _navigator unset and no events subscribed.
      _navigator = this.Application.ActiveWindow as IHistoryNavigator;

      if (_navigator != null)
      {
        _navigator.CanGoBackChanged += this.HandleNavigatorStateChanged;
        _navigator.CanGoForwardChanged += this.HandleNavigatorStateChanged;
      }
    }

    private void UnhookNavigator()
    {
      if (_navigator != null)
      {
        _navigator.CanGoBackChanged -= this.HandleNavigatorStateChanged;
        _navigator.CanGoForwardChanged -= this.HandleNavigatorStateChanged;
        // Clearing the field means a second unhook without a hook in between skips the event
        // removal.
        _navigator = null;
      }

      // Enabled is cleared on every unhook, including when no navigator was held.
      this.Enabled = false;
    }

    #endregion
  }
}
