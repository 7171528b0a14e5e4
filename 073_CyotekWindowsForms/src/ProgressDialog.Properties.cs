/*
 * Exposes bar 0's range, value and state plus the two text lines as properties, and lets callers
 * add more bars at run time. Each progress setter writes its stored array element and refreshes
 * bar 0 only when the value changed; text setters go through the methods that marshal to the UI
 * thread.
 */
namespace Cyotek.Windows.Forms
{
  using System;
  using System.ComponentModel;
  using System.Drawing.Design;
  using Cyotek.Windows.Forms.Design;

  partial class ProgressDialog
  {
    #region Properties

    [Category("Progress")]
    [DefaultValue("")]
    public string ActionText
    {
      // Reads the label directly; only the setter marshals to the UI thread.
      get => actionText.Text;
      set => this.SetActionText(value);
    }

    [Category("Behavior")]
    [DefaultValue(false)]
    public bool AllowPause
    {
      get { return _allowPause; }
      set
      {
        if (_allowPause != value)
        {
          _allowPause = value;
          // Shows or hides the pause button and re-centres the buttons.
          this.UpdatePauseButtonVisiblity();
        }
      }
    }

    [Category("Progress")]
    [DefaultValue("")]
    [Editor(typeof(AviFileNameEditor), typeof(UITypeEditor))]
    public string AnimationFileName
    {
      get { return animation.FileName; }
      set { animation.FileName = value; }
    }

    [Category("Progress")]
    [DefaultValue(100)]
    public int MaxValue
    {
      get { return _maxValues[0]; }
      set
      {
        if (_maxValues[0] != value)
        {
          _maxValues[0] = value;
          this.UpdateProgressBarDetail();
        }
      }
    }

    [Category("Progress")]
    [DefaultValue(0)]
    public int MinValue
    {
      get { return _minValues[0]; }
      set
      {
        if (_minValues[0] != value)
        {
          _minValues[0] = value;
          this.UpdateProgressBarDetail();
        }
      }
    }

    [Category("Progress")]
    [DefaultValue(typeof(ProgressBarState), "Indeterminate")]
    public ProgressBarState ProgressBarState
    {
      get => _progressBarStates[0];
      set
      {
        if (_progressBarStates[0] != value)
        {
          _progressBarStates[0] = value;
          this.UpdateProgressBarDetail();
        }
      }
    }

    [Category("Progress")]
    public string StatusText
    {
      get => statusText.Text;
      set => this.SetStatus(value);
    }

    [Category("Progress")]
    [DefaultValue(0)]
    public int Value
    {
      get => _values[0];
      set
      {
        if (_values[0] != value)
        {
          _values[0] = value;
          this.UpdateProgressBarDetail();
        }
      }
    }

    #endregion

    #region Public Methods

    public void AddProgressBar()
    {
      this.AddProgressBar(0, 100, 0);
    }

    public void AddProgressBar(int minimum, int maximum, int value)
    {
      ProgressBar progressBar;
      ProgressBar lastProgressBar;

      // The new bar takes the next free index, which is the old count.
      var index = _progressBarCount;

      _progressBarCount++;
      // All five per-bar arrays are grown together so each keeps the length _progressBarCount.
      System.Array.Resize(ref _progressBarStates, _progressBarCount);
      System.Array.Resize(ref _values, _progressBarCount);
      System.Array.Resize(ref _maxValues, _progressBarCount);
      System.Array.Resize(ref _minValues, _progressBarCount);
      System.Array.Resize(ref _progressBars, _progressBarCount);

      progressBar = new ProgressBar();
      progressBar.Size = _progressBar.Size;
      progressBar.Minimum = minimum;
      progressBar.Maximum = maximum;
      progressBar.Value = value;
      progressBar.State = ProgressBarState.Normal;

      // Placed below the previous bar with a gap of that bar's vertical margin; with a margin of 3
      // on each side, a bar ending at 139 puts the new one at 145.
      lastProgressBar = _progressBars[index - 1];
      progressBar.Location = new System.Drawing.Point(lastProgressBar.Left, lastProgressBar.Bottom + lastProgressBar.Margin.Vertical);
      progressBar.Margin = lastProgressBar.Margin;
      // Only bars added here opt out of taskbar updates; bar 0 keeps its designer setting.
      progressBar.UpdateTaskBar = false;

      _minValues[index] = minimum;
      _maxValues[index] = maximum;
      _values[index] = value;
      _progressBarStates[index] = ProgressBarState.Normal;
      _progressBars[index] = progressBar;

      this.Controls.Add(progressBar);

      // Buttons move down under the new bar and the form height grows to their bottom plus bar 0's
      // left inset, giving the same spacing at the bottom as at the side.
      _cancelButton.Top = progressBar.Bottom + progressBar.Margin.Bottom + _cancelButton.Margin.Top;
      _pauseButton.Top = _cancelButton.Top;
      this.SetClientHeight(_cancelButton.Bottom + _progressBar.Left);
    }

    #endregion
  }
}
