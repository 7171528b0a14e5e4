/*
 * Holds the dialog's state: per-bar settings kept in parallel arrays indexed by bar number, pause
 * and delayed-show bookkeeping, and the controls built in InitializeComponent.
 */
namespace Cyotek.Windows.Forms
{
  using System.Windows.Forms;
  using System.Timers;

  partial class ProgressDialog
  {
    #region Constants

    private static readonly object _canceledKey;

    private static readonly object _cancelingKey;

    private static readonly object _pausedKey;

    private static readonly object _resumedKey;

    #endregion

    #region Instance Fields

    private bool _allowPause;

    /// <summary>
    /// State of bar 0 saved just before it is forced to Paused, so Resume can put it back.
    /// </summary>
    private ProgressBarState _lastProgressBarState;

    private System.Timers.Timer _interval;

    private bool _paused;

    /// <summary>
    /// Same length as the other per-bar arrays, which grow together in AddProgressBar.
    /// </summary>
    private int[] _maxValues;

    private int[] _minValues;

    private Form _parentForm;

    private FormWindowState _savedParentWindowState;

    private ProgressBarState[] _progressBarStates;

    private int[] _values;

    private int _progressBarCount;

    private ProgressBar[] _progressBars;

    private ProgressBar _progressBar;

    private Animation animation;

    private Button _cancelButton;

    private Button _pauseButton;

    private Label actionText;

    private Label statusText;

    #endregion
  }
}
