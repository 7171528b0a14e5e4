namespace Cyotek.Windows.Forms;

using System;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// Represents a customized Windows text box control.
/// </summary>
public class TextBox : System.Windows.Forms.TextBox
{
  #region Constants

  /// <summary>
  /// Default typing delay in milliseconds; the constructor applies it through the property so the
  /// debounce timer is created up front.
  /// </summary>
  private const int _defaultChangeDelay = 250;

  #endregion

  #region Fields

  private static readonly object _changeDelayChanged = new();

  private static readonly object _cueTextChanged = new();

  private int _changeDelay;

  private string _cueText;

  private Timer _timer;

  #endregion

  #region Constructors

  /// <summary>
  /// Initializes a new instance of the <see cref="TextBox"/> class.
  /// </summary>
  public TextBox()
  {
    // Going through the setter rather than the field makes the change check pass (the field starts
    // at 0), which creates the timer.
    this.ChangeDelay = _defaultChangeDelay;
  }

  #endregion

  #region Events

  /// <summary>
  /// Occurs when the value of the <see cref="ChangeDelay"/> property changes.
  /// </summary>
  [Category("Property Changed")]
  public event EventHandler ChangeDelayChanged
  {
    add => Events.AddHandler(_changeDelayChanged, value);
    remove => Events.RemoveHandler(_changeDelayChanged, value);
  }

  /// <summary>
  /// Occurs when the value of the <see cref="CueText"/> property changes.
  /// </summary>
  [Category("Property Changed")]
  public event EventHandler CueTextChanged
  {
    add => Events.AddHandler(_cueTextChanged, value);
    remove => Events.RemoveHandler(_cueTextChanged, value);
  }

  #endregion

  #region Properties

  /// <summary>
  /// Gets or sets the minimum delay, in milliseconds, to wait after the last
  /// keypress of user input before raising the <see cref="Control.TextChanged"/>
  /// event.
  /// </summary>
  /// <value>The change delay.</value>
  /// <exception cref="ArgumentException">value;Change delay cannot be less than zero.</exception>
  [Category("Behavior")]
  [DefaultValue(_defaultChangeDelay)]
  public virtual int ChangeDelay
  {
    get => _changeDelay;
    set
    {
      // Assigning the current value does nothing: no validation, no event, no timer update.
      if (this.ChangeDelay != value)
      {
        // Zero is allowed and means TextChanged is raised immediately with no timer.
        if (value < 0)
        {
          throw new ArgumentException("Change delay cannot be less than zero.", "value");
        }

        _changeDelay = value;

        this.OnChangeDelayChanged(EventArgs.Empty);
      }
    }
  }

  /// <summary>
  /// Gets or sets the description to display in the edit control when the user has not entered any text.
  /// </summary>
  [Category("Appearance")]
  [DefaultValue("")]
  public string CueText
  {
    get => _cueText;
    set
    {
      // A null value and an empty string are unequal here, so switching between them still
      // re-applies the cue and raises the event.
      if (!string.Equals(_cueText, value))
      {
        _cueText = value;

        // Before the handle exists this has nothing to apply to, so OnHandleCreated applies the
        // stored value again.
        this.SetCueText(value);

        this.OnCueTextChanged(EventArgs.Empty);
      }
    }
  }

  private bool IsTimerEnabled
  {
    get { return _timer != null && _timer.Enabled; }
  }

  #endregion

  #region Methods

  /// <summary>
  /// Releases the unmanaged resources used by the <see cref="TextBox"/> and optionally releases
  /// the managed resources.
  /// </summary>
  /// <param name="disposing">
  /// <see langword="true" /> to release both managed and unmanaged resources;
  /// <see langword="false" /> to release only unmanaged resources.
  /// </param>
  protected override void Dispose(bool disposing)
  {
    if (disposing && _timer != null)
    {
      this.DestroyTimer();
    }

    base.Dispose(disposing);
  }

  /// <summary>
  /// Raises the <see cref="ChangeDelayChanged"/> event.
  /// </summary>
  /// <param name="e">
  /// An <see cref="EventArgs"/> that contains the event data.
  /// </param>
  protected virtual void OnChangeDelayChanged(EventArgs e)
  {
    // The timer is brought in line with the new delay before handlers run, so a handler that reads
    // the timer state sees it already current.
    this.UpdateTimer();

    var handler = (EventHandler)Events[_changeDelayChanged];
    handler?.Invoke(this, e);
  }

  /// <summary>
  /// Raises the <see cref="CueTextChanged"/> event.
  /// </summary>
  /// <param name="e">
  /// An <see cref="EventArgs"/> that contains the event data.
  /// </param>
  protected virtual void OnCueTextChanged(EventArgs e)
  {
    var handler = (EventHandler)Events[_cueTextChanged];
    handler?.Invoke(this, e);
  }

  /// <summary>
  /// Raises the <see cref="Control.HandleCreated"/> event.
  /// </summary>
  /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
  protected override void OnHandleCreated(EventArgs e)
  {
    base.OnHandleCreated(e);

    // Re-applies the cue once a native handle exists, covering values set before creation and
    // handle recreation.
    this.SetCueText(_cueText);
  }

  /// <summary>
  /// Raises the <see cref="Control.LostFocus"/> event.
  /// </summary>
  /// <param name="e">
  /// An <see cref="EventArgs" /> that contains the event data.
  /// </param>
  protected override void OnLostFocus(EventArgs e)
  {
    // A change still waiting on the timer is delivered before the base lost-focus handling, so
    // listeners never miss the final edit.
    this.StopTimerOnBlur();
    base.OnLostFocus(e);
  }

  /// <summary>
  /// Raises the <see cref="Control.TextChanged"/> event.
  /// </summary>
  /// <param name="e">
  /// An <see cref="EventArgs"/> that contains the event data.
  /// </param>
  protected override void OnTextChanged(EventArgs e)
  {
    // With no delay every keystroke is passed straight through; otherwise the notification is held
    // back until typing pauses.
    if (this.ChangeDelay == 0)
    {
      base.OnTextChanged(e);
    }
    else
    {
      // Each keystroke restarts the countdown, so with a 250 ms delay the event fires 250 ms after
      // the last key rather than once per key.
      _timer.Restart();
    }
  }

  private void DestroyTimer()
  {
    _timer.Tick -= this.Timer_Tick;
    _timer.Stop();
    _timer.Dispose();
    _timer = null;
  }

  private void UpdateTimer()
  {
    int delay;

    delay = this.ChangeDelay;

    // A zero delay needs no timer, so an existing one is released rather than left idle.
    if (delay == 0)
    {
      if (_timer != null)
      {
        // timer is not required, release it
        this.DestroyTimer();
      }
    }
    else
    {
      if (_timer == null)
      {
        _timer = new Timer();
        _timer.Tick += this.Timer_Tick;
      }

      // The interval is reset on every change, including when the timer already exists.
      _timer.Interval = this.ChangeDelay;
    }
  }

  private void StopTimerOnBlur()
  {
    if (this.IsTimerEnabled)
    {
      _timer.Stop();
      // Calls the base method directly, because the override would just restart the timer again.
      base.OnTextChanged(EventArgs.Empty);
    }
  }

  private void Timer_Tick(object sender, EventArgs e)
  {
    // The tick shares the blur path: it stops the timer and raises the held-back TextChanged once.
    this.StopTimerOnBlur();
  }

  #endregion
}
