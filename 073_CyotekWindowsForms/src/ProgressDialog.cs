/*
 * Builds the dialog with one progress bar whose range is 0 to 100, value 0 and state Normal, and
 * lays out the buttons for the default of no pause button.
 */
namespace Cyotek.Windows.Forms
{
  using System.Timers;
  using System.Windows.Forms;

  /// <summary>
  /// Represents a progress dialog.
  /// </summary>
  public partial class ProgressDialog : Dialog
  {
    #region Constructors

    public ProgressDialog()
    {
      this.InitializeComponent();

      this._progressBarCount = 1;
      this._minValues = new int[1];
      this._maxValues = new[] { 100 };
      this._values = new int[1];
      this._progressBarStates = new[] { ProgressBarState.Normal };
      this._progressBars = new[] { this._progressBar };

      this.UpdatePauseButtonVisiblity();
    }

    #endregion
  }
}
