using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides data for the <see cref="IPresenter.KeyPress" /> event.
  /// </summary>
  public class KeyPressEventArgs : EventArgs
  {
    #region Fields

    private bool _handled;

    private char _keyChar;

    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="KeyPressEventArgs" /> class.
    /// </summary>
    /// <param name="keyChar">The character associated with a <see cref="IPresenter.KeyPress" /> event.</param>
    public KeyPressEventArgs(char keyChar)
    {
      // Handled starts false; only the character is supplied at construction.
      _keyChar = keyChar;
    }
    #endregion

    #region Instance Properties
    /// <summary>
    /// Gets or sets a value indicating whether the KeyPress event was handled.
    /// </summary>
    /// <value><c>true</c> if the event was handled; otherwise, <c>false</c>.</value>
    public bool Handled
    {
      get { return _handled; }
      set { _handled = value; }
    }

    /// <summary>
    /// Gets or sets the character corresponding to the key pressed.
    /// </summary>
    /// <value>The key char.</value>
    public char KeyChar
    {
      get { return _keyChar; }
      // KeyChar is writable, so a handler can replace the character after the event has been
      // raised.
      set { _keyChar = value; }
    }
    #endregion
  }
}
