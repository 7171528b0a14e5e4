/*
 * Drives the dialog at run time: pausing and resuming, cancellation, thread-marshalled text and
 * progress updates, and a one-shot timer that shows the dialog after a delay. Progress setters
 * store into the per-bar arrays and then call SetProgressBarDetail, which moves to the UI thread
 * and copies the stored values onto the bar. Cancelling runs Canceling first, and only when a
 * handler sets Cancel does the dialog hide and raise Canceled; a user close is turned into this
 * request.
 */
namespace Cyotek.Windows.Forms
{
  using System;
  using System.ComponentModel;
  using System.Timers;
  using System.Windows.Forms;

  partial class ProgressDialog
  {
    #region Public Methods

    /// <summary>
    /// Switches to the paused look once; calling it again while paused does nothing and raises no
    /// second Paused event.
    /// </summary>
    public virtual void Pause()
    {
      if (!_paused)
      {
        _paused = true;

        if (TranslationProvider.LanguageFoldersPresent)
        {
          TranslationServices.T(_pauseButton, "WK", 'r');
        }
        else
        {
          _pauseButton.Text = Strings.Instance.Resume;
        }

        this.SetTaskbarProgressState(ProgressBarState.Paused);

        this.OnPaused(EventArgs.Empty);
      }
    }

    /// <summary>
    /// A Canceling handler must set Cancel to true to confirm; with no handler, or none that sets
    /// it, the dialog stays open.
    /// </summary>
    public void RaiseCancel()
    {
      System.ComponentModel.CancelEventArgs e;

      e = new System.ComponentModel.CancelEventArgs();

      this.OnCanceling(e);

      if (e.Cancel)
      {
        this.DialogResult = DialogResult.Cancel;
        // Hidden rather than closed, so OnFormClosing does not turn this into another cancel
        // request.
        this.Hide();
        this.OnCanceled(EventArgs.Empty);
      }
    }

    public virtual void Resume()
    {
      if (_paused)
      {
        var value = _lastProgressBarState;

        _paused = false;

        this.ProgressBarState = value;

        if (TranslationProvider.LanguageFoldersPresent)
        {
          TranslationServices.T(_pauseButton, "WK", 'p');
        }
        else
        {
          _pauseButton.Text = Strings.Instance.Pause;
        }

        this.OnResumed(EventArgs.Empty);
      }
    }

    public void SetStatus(string statusText)
    {
      // A call from another thread re-enters this method through Invoke on the UI thread, which
      // blocks the caller until the label is set.
      if (this.InvokeRequired)
      {
        this.Invoke(new System.Action<string>(this.SetStatus), statusText);
      }
      else
      {
        this.statusText.Text = statusText;
      }
    }

    public void SetActionText(string actionText)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new System.Action<string>(this.SetActionText), actionText);
      }
      else
      {
        this.actionText.Text = actionText;
      }
    }

    public void SetupDelayedShow(Form parentForm, int interval)
    {
      // A handle is forced here so InvokeRequired can tell timer-thread calls from UI calls when
      // the timer fires; without a handle it reports false.
      if (!this.IsHandleCreated)
      {
        this.CreateHandle();
      }

      // Fires once after the interval in milliseconds, raising Elapsed on a thread pool thread
      // because no SynchronizingObject is set.
      _interval = new System.Timers.Timer(interval) { AutoReset = false };

      _parentForm = parentForm;
      _interval.Elapsed += this.Timer_Elapsed;
      _interval.Start();
    }

    public void StopDelayedShow()
    {
      // Does nothing once the timer is gone, so Dispose, OnClosing and the timer's own handler can
      // all call it.
      if (_interval != null)
      {
        _interval.Stop();
        _interval.Dispose();
        _interval = null;
      }
    }

    protected override void Dispose(bool disposing)
    {
      this.StopDelayedShow();
      base.Dispose(disposing);
    }

    protected virtual void OnCanceled(EventArgs e)
    {
      var eh = (EventHandler)this.Events[_canceledKey];

      if (eh != null)
      {
        eh(this, e);
      }
    }

    protected virtual void OnCanceling(CancelEventArgs e)
    {
      var eh = (CancelEventHandler)this.Events[_cancelingKey];

      // The bar is shown paused while handlers decide; the finally calls Resume, which only acts
      // while _paused is set.
      this.SetTaskbarProgressState(ProgressBarState.Paused);

      try
      {
        if (eh != null)
        {
          eh(this, e);
        }
      }
      finally
      {
        this.Resume();
      }
    }

    protected virtual void OnPaused(EventArgs e)
    {
      var eh = (EventHandler)this.Events[_pausedKey];

      if (eh != null)
      {
        eh(this, e);
      }
    }

    protected virtual void OnResumed(EventArgs e)
    {
      var eh = (EventHandler)this.Events[_resumedKey];

      if (eh != null)
      {
        eh(this, e);
      }
    }

    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
      // Clears bar 0's state before the form goes away, and the delayed show is stopped so the
      // timer no longer fires for it.
      if (this.ProgressBarState != ProgressBarState.NoProgress)
      {
        this.ProgressBarState = ProgressBarState.NoProgress;
      }

      this.StopDelayedShow();

      base.OnClosing(e);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      // User closes, and closes with no reason, become a cancel request and the close is refused
      // here; closes for other reasons are left as they are.
      if (e.CloseReason == CloseReason.None || e.CloseReason == CloseReason.UserClosing)
      {
        this.RaiseCancel();
        e.Cancel = true;
      }

      base.OnFormClosing(e);
    }

    protected override void OnLoad(EventArgs e)
    {
      this.Text = AssemblyHelpers.GetProductTitle() ?? string.Empty;

      base.OnLoad(e);

      if (!this.IsDesignTime())
      {
        if (TranslationProvider.LanguageFoldersPresent)
        {
          TranslationServices.T(this._cancelButton, "WK");
          TranslationServices.T(this._pauseButton, "WK", 'p');
        }
      }
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      if (!this.IsDesignTime() && this._parentForm != null)
      {
        // Minimizing the dialog also minimizes the parent, remembering its previous state;
        // restoring the dialog while the parent is minimized puts that state back.
        if (this.WindowState == FormWindowState.Minimized && this._parentForm.WindowState != FormWindowState.Minimized)
        {
          _savedParentWindowState = this._parentForm.WindowState;
          this._parentForm.WindowState = FormWindowState.Minimized;
        }
        else if (this.WindowState != FormWindowState.Minimized && this._parentForm.WindowState == FormWindowState.Minimized)
        {
          this._parentForm.WindowState = _savedParentWindowState;
        }
      }
    }
    #endregion

    #region Private Methods

    private void SetTaskbarProgressState(ProgressBarState state)
    {
      _lastProgressBarState = _progressBarStates[0];
      this.ProgressBarState = state;
    }

    private void Timer_Elapsed(object sender, ElapsedEventArgs e)
    {
      // Elapsed may still arrive after StopDelayedShow has run, so a null timer means the show was
      // called off.
      if (this._interval != null)
      {
        this.StopDelayedShow();

        if (!this.IsDisposed && this.IsHandleCreated)
        {
          if (this.InvokeRequired || (this._parentForm != null && this._parentForm.InvokeRequired))
          {
            // The dialog can be disposed between the check above and the marshalled call; that
            // exception is ignored and nothing is shown.
            try
            {
              this.Invoke(new MethodInvoker(this.ShowOnParent));
            }
            catch (ObjectDisposedException)
            {
            }
          }
          else
          {
            this.ShowOnParent();
          }
        }
      }
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      this.RaiseCancel();
    }

    private void UpdateProgressBarDetail()
    {
      this.SetProgressBarDetail(0);
    }

    private void SetProgressBarDetail(int index)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new System.Action<int>(this.SetProgressBarDetail), index);
      }
      else if (!this.IsDesignTime())
      {
        var item = _progressBars[index];

        item.State = _progressBarStates[index];
        item.Minimum = _minValues[index];
        item.Maximum = _maxValues[index];
        // Only the bar gets the clamped value; _values keeps what the caller set, so a later
        // change of range is applied against the raw value.
        item.Value = _values[index].Clamp(_minValues[index], _maxValues[index]);
      }
    }

    public void SetProgressBarMinimum(int index, int minimum)
    {
      if (_minValues[index] != minimum)
      {
        _minValues[index] = minimum;
        this.SetProgressBarDetail(index);
      }
    }

    public void SetProgressBarMaximum(int index, int maximum)
    {
      if (_maxValues[index] != maximum)
      {
        _maxValues[index] = maximum;
        this.SetProgressBarDetail(index);
      }
    }

    public void SetProgressBarValue(int index, int value)
    {
      if (_values[index] != value)
      {
        _values[index] = value;
        this.SetProgressBarDetail(index);
      }
    }

    /// <summary>
    /// Writes all three unconditionally and refreshes the bar once, unlike the single setters,
    /// which skip the refresh when the value is unchanged.
    /// </summary>
    public void SetProgressBarValues(int index, int minimum, int maximum, int value)
    {
      _minValues[index] = minimum;
      _maxValues[index] = maximum;
      _values[index] = value;

      this.SetProgressBarDetail(index);
    }

    public void SetProgressBarState(int index, ProgressBarState state)
    {
      if (_progressBarStates[index] != state)
      {
        _progressBarStates[index] = state;
        this.SetProgressBarDetail(index);
      }
    }

    private void PauseButton_Click(object sender, EventArgs e)
    {
      if (_paused)
      {
        this.Resume();
      }
      else
      {
        this.Pause();
      }
    }

    private void UpdatePauseButtonVisiblity()
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker(this.UpdatePauseButtonVisiblity));
      }
      else
      {
        _pauseButton.Visible = _allowPause;

        if (this._allowPause)
        {
          // Centres the two buttons as a group with a 6-pixel gap; with a width of 384 and two
          // 75-pixel buttons, pause goes at (384 - 156) / 2 = 114 and cancel at 114 + 75 + 6 =
          // 195.
          var requiredSize = _pauseButton.Width + _cancelButton.Width + 6;
          var clientSize = this.ClientSize;
          var x = (clientSize.Width - requiredSize) / 2;

          _pauseButton.Left = x;
          _cancelButton.Left = _pauseButton.Right + 6;
        }
        else
        {
          var clientSize = this.ClientSize;

          // Alone, the cancel button is centred: (384 - 75) / 2 = 154 with integer division.
          _cancelButton.Left = (clientSize.Width - _cancelButton.Width) / 2;
        }
      }
    }

    private void ShowOnParent()
    {
      this.Show(this._parentForm);
      this.CenterFormToParent(this._parentForm);
    }

    #endregion
  }
}
