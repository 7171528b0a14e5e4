using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Provides the foundation for any button-like control.
  /// </summary>
  [DefaultProperty("Text")]
  [DefaultEvent("Click")]
  public abstract class ButtonBase
    : Control, IButtonControl
  {
    #region Fields

    /// <summary>
    /// Keys into the control's Events list; a single static instance keeps every button's handlers
    /// for this event under the same key.
    /// </summary>
    private static readonly object _dialogResultChanged = new object();

    private static readonly object _isDefaultChanged = new object();

    private DialogResult _dialogResult;

    private bool _isDefault;

    private bool _isPressed;

    private bool _mouseInside;

    private bool _useMnemonic;

    private MouseButtons _mouseButton;

    #endregion Fields

    #region Events

    /// <summary>
    /// Occurs when the value of the <see cref="DialogResult" /> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler DialogResultChanged
    {
      add { this.Events.AddHandler(_dialogResultChanged, value); }
      remove { this.Events.RemoveHandler(_dialogResultChanged, value); }
    }

    /// <summary>
    /// Occurs when the value of the <see cref="IsDefault" /> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler IsDefaultChanged
    {
      add { this.Events.AddHandler(_isDefaultChanged, value); }
      remove { this.Events.RemoveHandler(_isDefaultChanged, value); }
    }

    #endregion Events

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="ButtonBase"/> class.
    /// </summary>
    protected ButtonBase()
    {
      // Screen readers and other accessibility clients treat the control as a push button, not a
      // generic control.
      this.AccessibleRole = AccessibleRole.PushButton;

      this.SetStyle(ControlStyles.ResizeRedraw, true);
      // With standard double-click off, a fast second click comes in as another click rather than
      // a double-click, so rapid presses each fire Click.
      this.SetStyle(ControlStyles.StandardDoubleClick, false);
      // AllPaintingInWmPaint with double buffering keeps background erase and paint in one
      // buffered pass, so hover and press redraws do not flicker.
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.DoubleBuffered = true;
      // UserPaint routes all drawing through OnPaint and so through OnPaintButton in the derived
      // class.
      this.SetStyle(ControlStyles.UserPaint, true);
      // Selectable lets the button take focus, and focus is needed for the Space handling in
      // OnKeyDown and OnKeyUp.
      this.SetStyle(ControlStyles.Selectable, true);
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

      // Set through the property so the field agrees with the [DefaultValue(true)] the designer
      // expects.
      this.UseMnemonic = true;
    }

    #endregion Constructor

    [DefaultValue(typeof(DialogResult), "None")]
    [Category("Behavior")]
    public DialogResult DialogResult
    {
      get { return _dialogResult; }
      set
      {
        DialogResult oldValue = _dialogResult;

        // The event is raised only on a real change, so setting the same value twice raises
        // nothing.
        if (oldValue != value)
        {
          _dialogResult = value;
          this.OnDialogResultChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Read-only here; it changes only through NotifyDefault, which the form calls when it assigns
    /// its AcceptButton.
    /// </summary>
    [DefaultValue(false)]
    [Browsable(false)]
    [Category("Appearance")]
    public bool IsDefault
    {
      get { return _isDefault; }
    }

    [DefaultValue(true)]
    [Category("Behavior")]
    public bool UseMnemonic
    {
      get { return _useMnemonic; }
      set { _useMnemonic = value; }
    }

    #region Protected Properties

    /// <summary>
    /// Records which mouse button caused the last press or click, so Click handlers can tell the
    /// buttons apart. PerformClick reports Left.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    protected MouseButtons MouseButton
    {
      get { return _mouseButton; }
      set { _mouseButton = value; }
    }

    #endregion Protected Properties

    #region Protected Methods

    /// <summary>
    /// Raises the <see cref="DialogResultChanged" /> event.
    /// </summary>
    /// <param name="e">The EventArgs that contains the event data.</param>
    protected virtual void OnDialogResultChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_dialogResultChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the EnabledChanged event.
    /// </summary>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected override void OnEnabledChanged(EventArgs e)
    {
      this.Invalidate(true);
      // While the control was disabled, enter and leave events may have been missed, so hover
      // state is worked out again from the cursor position. A disabled button never counts as
      // hovered.
      _mouseInside = this.Enabled && this.RectangleToScreen(this.ClientRectangle).Contains(Cursor.Position);

      base.OnEnabledChanged(e);
    }

    /// <summary>
    /// Raises the GotFocus event.
    /// </summary>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected override void OnGotFocus(EventArgs e)
    {
      this.Invalidate(true);
      base.OnGotFocus(e);
    }

    /// <summary>
    /// Raises the <see cref="IsDefaultChanged" /> event.
    /// </summary>
    /// <param name="e">The EventArgs that contains the event data.</param>
    protected virtual void OnIsDefaultChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_isDefaultChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the KeyDown event.
    /// </summary>
    /// <param name="e">A KeyEventArgs that contains the event data.</param>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Space)
      {
        _isPressed = true;
        // Refresh paints at once instead of waiting, so the pressed look shows while Space is
        // still held down.
        this.Refresh();
      }

      base.OnKeyDown(e);
    }

    /// <summary>
    /// Raises the KeyUp event.
    /// </summary>
    /// <param name="e">A KeyEventArgs that contains the event data.</param>
    protected override void OnKeyUp(KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Space)
      {
        _isPressed = false;
        this.Refresh();
        // The click fires on key-up, like a standard push button. Holding Space gives one pressed
        // state and one click.
        this.PerformClick();
      }

      base.OnKeyUp(e);
    }

    /// <summary>
    /// Raises the LostFocus event.
    /// </summary>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected override void OnLostFocus(EventArgs e)
    {
      // Clears the press when focus moves away partway through a Space press, so the button does
      // not stay drawn as pressed.
      _isPressed = false;

      this.Invalidate(true);
      base.OnLostFocus(e);
    }

    /// <summary>
    /// Raises the MouseDown event.
    /// </summary>
    /// <param name="mevent">A MouseEventArgs that contains the event data.</param>
    protected override void OnMouseDown(MouseEventArgs mevent)
    {
      _isPressed = true;
      this.Invalidate(true);
      // Saved before the base call so that Click handlers raised later in the sequence see the
      // button that started the press.
      this.MouseButton = mevent.Button;

      base.OnMouseDown(mevent);
    }

    /// <summary>
    /// Raises the MouseEnter event.
    /// </summary>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected override void OnMouseEnter(EventArgs e)
    {
      _mouseInside = true;
      this.Invalidate(true);
      base.OnMouseEnter(e);
    }

    /// <summary>
    /// Raises the MouseLeave event.
    /// </summary>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected override void OnMouseLeave(EventArgs e)
    {
      _mouseInside = false;
      this.Invalidate(true);
      base.OnMouseLeave(e);
    }

    /// <summary>
    /// Raises the MouseUp event.
    /// </summary>
    /// <param name="mevent">A MouseEventArgs that contains the event data.</param>
    protected override void OnMouseUp(MouseEventArgs mevent)
    {
      _isPressed = false;
      this.Invalidate(true);

      base.OnMouseUp(mevent);
    }

    /// <summary>
    /// Raises the Paint event.
    /// </summary>
    /// <param name="e">A PaintEventArgs that contains the event data.</param>
    protected override void OnPaint(PaintEventArgs e)
    {
      ButtonState state;

      if (this.Enabled)
      {
        // Pressed wins over hot, so a button held down with the cursor over it is drawn as
        // pressed.
        state = _isPressed
          ? ButtonState.Pressed
          : (_mouseInside ? ButtonState.Hot : ButtonState.Normal);
      }
      else
      {
        state = ButtonState.Disabled;
      }

      // The focus rectangle is drawn only when Windows is showing focus cues and this control
      // holds focus.
      bool drawFocusCues = this.ShowFocusCues && this.Focused;
      bool drawKeyboardCues = this.ShowKeyboardCues;

      this.OnPaintButton(e.Graphics, e.ClipRectangle, state, _isDefault, drawFocusCues, drawKeyboardCues);

      base.OnPaint(e);
    }

    /// <summary>
    /// Paints the button.
    /// </summary>
    /// <param name="g">The graphics object used to draw.</param>
    /// <param name="clipRectangle">The rectangle that represents the area to paint.</param>
    /// <param name="state">The state the button is in.</param>
    /// <param name="drawAsDefault">if set to <c>true</c> draw button as default button.</param>
    /// <param name="drawFocusCues">if set to <c>true</c> focus cues are shown.</param>
    /// <param name="drawKeyboardCues">if set to <c>true</c> keyboard cues are shown.</param>
    protected abstract void OnPaintButton(Graphics g, Rectangle clipRectangle, ButtonState state, bool drawAsDefault, bool drawFocusCues, bool drawKeyboardCues);

    /// <summary>
    /// Raises the TextChanged event.
    /// </summary>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      this.Invalidate();
    }

    /// <summary>
    /// Processes a mnemonic character.
    /// </summary>
    /// <param name="charCode">The character to process.</param>
    /// <returns>
    /// true if the character was processed as a mnemonic by the control; otherwise, false.
    /// </returns>
    protected override bool ProcessMnemonic(char charCode)
    {
      // Any failed condition hands the character on to the base, so other controls can still take
      // the mnemonic.
      if (!this.IsHandleCreated || !this.CanSelect || !this.UseMnemonic || !IsMnemonic(charCode, this.Text))
      {
        return base.ProcessMnemonic(charCode);
      }

      this.PerformClick();
      return true;
    }

    #endregion Protected Methods

    #region Public Methods

    /// <summary>
    /// Notifies a control that it is the default button so that its appearance and behavior is adjusted accordingly.
    /// </summary>
    /// <param name="value">true if the control should behave as a default button; otherwise false.</param>
    public void NotifyDefault(bool value)
    {
      bool oldValue = _isDefault;

      if (oldValue != value)
      {
        _isDefault = value;
        this.OnIsDefaultChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Generates a click event for a control.
    /// </summary>
    public void PerformClick()
    {
      // Fixes MouseButton as Left for keyboard, mnemonic and code-driven clicks, so Click handlers
      // see one consistent value.
      this.MouseButton = MouseButtons.Left;
      this.OnClick(EventArgs.Empty);
    }

    #endregion Public Methods
  }
}
