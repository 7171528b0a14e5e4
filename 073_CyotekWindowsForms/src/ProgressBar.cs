/*
 * Keeps the bar's style and the owning form's taskbar progress in step with State and Value. Each
 * setter writes the base control first, then UpdateTaskbar pushes the state and, unless it is
 * indeterminate, the value relative to Minimum.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A progress bar with a state (normal, paused, error, indeterminate) that it can mirror on the
  /// owning window's taskbar button.
  /// </summary>
  public class ProgressBar : System.Windows.Forms.ProgressBar
  {
    #region Fields

    private ProgressBarState _state = ProgressBarState.Normal;

    #endregion Fields

    #region Properties

    [DefaultValue(ProgressBarState.Normal)]
    public ProgressBarState State
    {
      get { return _state; }
      set
      {
        _state = value;
        // Indeterminate switches to a marquee; any other state shows a continuous bar.
        this.Style = value == ProgressBarState.Indeterminate ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
        this.UpdateTaskbar();
      }
    }

    [DefaultValue(true)]
    public bool UpdateTaskBar { get; set; } = true;

    /// <summary>
    /// This hides the base Value, so code that sets Value through a
    /// System.Windows.Forms.ProgressBar reference skips the taskbar update.
    /// </summary>
    public new int Value
    {
      get { return base.Value; }
      set
      {
        base.Value = value;
        this.UpdateTaskbar();
      }
    }

    #endregion Properties

    #region Methods

    public void Reset()
    {
      this.Value = this.Minimum;
      this.State = ProgressBarState.Normal;
    }

    private void UpdateTaskbar()
    {
      Form form;

      form = this.UpdateTaskBar ? this.FindForm() : null;

      // Nothing is sent before the form has a handle, so values set earlier reach the taskbar only
      // at the next set.
      if (form != null && form.IsHandleCreated)
      {
        WindowsTaskbar.SetProgressState(form.Handle, _state);

        if (_state != ProgressBarState.Indeterminate)
        {
          // Values are sent as offsets from Minimum: with Minimum 10, Maximum 110 and Value 60,
          // the taskbar gets 50 of 100.
          WindowsTaskbar.SetProgressValue(form.Handle, this.Value - this.Minimum, this.Maximum - this.Minimum);
        }
      }
    }

    #endregion Methods
  }
}
