using System;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides data for a KeyDown or KeyUp event.
  /// </summary>
  public class KeyEventArgs : EventArgs
  {
    #region Fields

    /// <summary>
    /// Fixed at construction; every other key property is derived from this value.
    /// </summary>
    private readonly Keys _keyData;

    private bool _handled;

    private bool _suppressKeyPress;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="KeyEventArgs" /> class.
    /// </summary>
    /// <param name="keyData">One of the <see cref="Keys" /> values that represents the key code and modifiers.</param>
    public KeyEventArgs(Keys keyData)
    {
      _keyData = keyData;
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets a value indicating whether the ALT key was pressed.
    /// </summary>
    /// <value>
    /// <c>true</c> if the ALT key was pressed; otherwise, <c>false</c>.
    /// </value>
    public bool Alt
    {
      // Each modifier test requires every bit of that flag to be set in the key data.
      get { return (_keyData & Keys.Alt) == Keys.Alt; }
    }

    /// <summary>
    /// Gets a value indicating whether the CTRL key was pressed.
    /// </summary>
    /// <value>
    /// <c>true</c> if the CTRL key was pressed; otherwise, <c>false</c>.
    /// </value>
    public bool Control
    {
      get { return (_keyData & Keys.Control) == Keys.Control; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the event was handled.
    /// </summary>
    /// <value><c>true</c> if the event was handled; otherwise, <c>false</c>.</value>
    public bool Handled
    {
      get { return _handled; }
      set { _handled = value; }
    }

    /// <summary>
    /// Gets the keyboard value.
    /// </summary>
    /// <value>The keyboard value.</value>
    public Keys KeyCode
    {
      get
      {
        int value;
        Keys key;

        value = (int)_keyData;
        // Only the low 16 bits are kept. For example, 0x20041 becomes 0x41.
        value &= 0xffff;

        key = (Keys)value;
        // A masked value that is not a defined Keys member comes back as None, so KeyCode only
        // returns a defined member or None.
        if (!Enum.IsDefined(typeof(Keys), (int)key))
        {
          key = Keys.None;
        }

        return key;
      }
    }

    /// <summary>
    /// Gets the key data (key value combined with modifiers) for a KeyDown or KeyUp event.
    /// </summary>
    /// <value>The data.</value>
    /// <remarks>
    /// This value is provided to the <see cref="ApplicationServices.KeyEventArgs" /> class at instantiation.
    /// </remarks>
    public Keys KeyData
    {
      get { return _keyData; }
    }

    /// <summary>
    /// Gets the key value of a KeyDown or KeyUp event.
    /// </summary>
    /// <value>The value.</value>
    public int KeyValue
    {
      get
      {
        int value;

        value = (int)_keyData;
        // Uses the same 16-bit mask as KeyCode but skips the Enum.IsDefined check, so undefined
        // codes are returned unchanged.
        value &= 0xffff;

        return value;
      }
    }

    /// <summary>
    /// Gets the modifier flags for a KeyDown or KeyUp event.
    /// </summary>
    /// <value>The modifiers.</value>
    /// <remarks>
    /// This value include only modifier information such as <see cref="ApplicationServices.Keys.Control"/> and <see cref="ApplicationServices.Keys.Shift"/>.
    /// This value does not include key code information. To get key code
    /// information parse the <see cref="KeyData" /> property's value.
    /// </remarks>
    public Keys Modifiers
    {
      // Keeps only the bits that fall inside Keys.Modifiers.
      get { return _keyData & Keys.Modifiers; }
    }

    /// <summary>
    /// Gets a value indicating whether the SHIFT key was pressed.
    /// </summary>
    /// <value>
    /// <c>true</c> if the SHIFT key was pressed; otherwise, <c>false</c>.
    /// </value>
    public bool Shift
    {
      get { return (_keyData & Keys.Shift) == Keys.Shift; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the key event should be passed on to the underlying control.
    /// </summary>
    /// <value><c>true</c> if the key event should not be sent to the underlying control; otherwise, <c>false</c>.</value>
    public bool SuppressKeyPress
    {
      get { return _suppressKeyPress; }
      set
      {
        // Handled is given the same value, so clearing SuppressKeyPress also clears Handled.
        _suppressKeyPress = value;
        _handled = value;
      }
    }
    #endregion
  }
}
