using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A ComboBox that can raise DoubleClick and can hold back TextChanged until typing pauses.
  /// </summary>
  public class ComboBox : System.Windows.Forms.ComboBox
  {
    #region Fields

    private Timer _updateTimer;

    #endregion Fields

    #region Properties

    [DefaultValue(false)]
    public bool AllowDoubleClick
    {
      get { return this.GetStyle(ControlStyles.StandardDoubleClick); }
      set { this.SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, value); }
    }

    /// <summary>
    /// When set, TextChanged is raised once typing has paused for half a second.
    /// </summary>
    [DefaultValue(false)]
    public bool DelayUpdates { get; set; }

    #endregion Properties

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        _updateTimer?.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override void OnTextChanged(EventArgs e)
    {
      if (this.DelayUpdates && this.Focused)
      {
        if (_updateTimer == null)
        {
          _updateTimer = new Timer { Interval = 500 };
          _updateTimer.Tick += (sender, args) =>
          {
            _updateTimer.Stop();
            base.OnTextChanged(EventArgs.Empty);
          };
        }

        _updateTimer.Stop();
        _updateTimer.Start();
      }
      else
      {
        base.OnTextChanged(e);
      }
    }

    #endregion Methods
  }
}
