/*
 * The keyboard focus contract for command bar items: enter, leave and focus events, key events
 * with their own argument types, a read-only Focused state, and Focus to request focus.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface IFocusableCommandBarItem
  {
    #region  Events

    event EventHandler Enter;

    event EventHandler GotFocus;

    event EventHandler<KeyEventArgs> KeyDown;

    event EventHandler<KeyPressEventArgs> KeyPress;

    event EventHandler<KeyEventArgs> KeyUp;

    event EventHandler Leave;

    event EventHandler LostFocus;
    #endregion

    #region  Properties

    bool Focused { get; }
    #endregion

    #region  Methods

    void Focus();
    #endregion
  }
}
