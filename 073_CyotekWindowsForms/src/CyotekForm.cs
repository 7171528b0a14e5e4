using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Win32;
using Cyotek.Windows.Forms.Properties;
using NativeMethods = Cyotek.Win32.NativeMethods;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Implements a base form used to add common functionality on top of the standard Windows Forms <see cref="T:System.Windows.Forms.Form" />.
  /// </summary>
  /// <seealso cref="T:System.Windows.Forms.Form" />
  public class CyotekForm : Form
  {

    #region Fields

    private static readonly object _windowStateChanged = new object();

    private bool _autoSaveLayout;

    private Size _defaultSize;

    private string _helpTopic;

    private bool _initialized;

    private bool _isFormVisible;

    private string _inputBoxText;

    #endregion

    #region Events

    /// <summary>
    /// Occurs when the window state changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler WindowStateChanged
    {
      // Handlers live in the shared Events list under a static key, so the form holds no separate
      // delegate field.
      add => this.Events.AddHandler(_windowStateChanged, value);

      remove => this.Events.RemoveHandler(_windowStateChanged, value);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether the layout should automatically be saved to a settings file on application close.
    /// </summary>
    /// <value>
    /// <c>true</c> if the layout should be saved; otherwise, <c>false</c>.
    /// </value>
    [Category("Behavior")]
    [DefaultValue(false)]
    public virtual bool AutoSaveLayout
    {
      get => _autoSaveLayout;
      set => _autoSaveLayout = value;
    }

    /// <inheritdoc />
    [Browsable(false)]
    [DefaultValue(AutoScaleMode.Font)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new AutoScaleMode AutoScaleMode
    {
      get => base.AutoScaleMode;
      set => base.AutoScaleMode = value;
    }

    /// <summary>
    /// Gets the currently focusing control
    /// </summary>
    /// <value>
    /// The focused control.
    /// </value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Control FocusedControl
      => Control.FromHandle(NativeMethods.GetFocus());

    /// <inheritdoc />
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Font Font
    {
      get => base.Font;
      set => base.Font = value;
    }

    /// <summary>
    /// Gets or sets the help topic identifier or file name.
    /// </summary>
    /// <value>
    /// The help topic code.
    /// </value>
    [Category("Behavior")]
    [DefaultValue(null)]
    public string HelpTopic
    {
      get => _helpTopic;
      set => _helpTopic = value;
    }

    /// <summary>
    /// Gets the state the form was in prior to it being minimized or maximized.
    /// </summary>
    /// <value>
    /// The state of the restored window.
    /// </value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public FormWindowState RestoredWindowState
    {
      get
      {
        FormWindowState result;
        NativeStructs.WINDOWPLACEMENT placement;

        placement = Win32Interop.GetPlacement(this.Handle);

        // While minimized, showCmd alone cannot say what the window returns to, so the
        // WPF_RESTORETOMAXIMIZED flag decides between Maximized and Normal; in every other state
        // the current WindowState is already the restored one.
        switch ((NativeConstants.SW)placement.showCmd)
        {
          case NativeConstants.SW.SHOWMINIMIZED:
            if ((placement.flags & (uint)NativeConstants.WPF.WPF_RESTORETOMAXIMIZED) != (uint)NativeConstants.WPF.WPF_RESTORETOMAXIMIZED)
            {
              result = FormWindowState.Normal;
            }
            else
            {
              result = FormWindowState.Maximized;
            }
            break;
          default:
            result = this.WindowState;
            break;
        }

        return result;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the form is initialized.
    /// </summary>
    /// <value>
    /// <c>true</c> if initialized; otherwise, <c>false</c>.
    /// </value>
    protected bool IsInitialized
    {
      get => _initialized;
      set => _initialized = value;
    }

    /// <summary>
    /// Gets the handle of the parent window.
    /// </summary>
    protected IntPtr ParentHandle
      => Win32Interop.GetWindowLong(new HandleRef(this, this.Handle), NativeConstants.GWL.GWL_HWNDPARENT);

    #endregion

    #region Methods

    /// <summary>
    /// Activates and displays this instance.
    /// </summary>
    public void BringToFront()
    {
      this.SetForegroundWindow();
    }

    /// <summary>
    /// Centers this form over the supplied form.
    /// </summary>
    /// <param name="parent">The form to center to.</param>
    public void CenterFormToParent(Form parent)
    {
      int top;
      int left;

      // Integer division rounds the offset toward zero. For example, a parent at 100 with width
      // 800 and a child 301 wide puts the child at 100 + 499 / 2 = 349. The screen's bounds are
      // not taken into account.
      left = parent.Left + (parent.Width - this.Width) / 2;
      top = parent.Top + (parent.Height - this.Height) / 2;

      this.Location = new Point(left, top);
    }

    /// <summary>
    /// Centers the form to its parent window.
    /// </summary>
    /// <seealso cref="CenterFormToParent(Form)"/>
    public void CenterFormToParent()
    {
      this.CenterToParent();
    }

    /// <summary>
    /// Requests that online help be displayed.
    /// </summary>
    public void PerformHelpButtonClick()
    {
      // Does nothing when there is no topic or no resolver has been set.
      if (!string.IsNullOrEmpty(_helpTopic))
      {
        if (HelpSystem.HelpRequestResolver != null)
        {
          HelpSystem.ShowTopic(this, _helpTopic);
        }
      }
    }

    /// <summary>
    /// Brings this form to the foreground, activates it and gives it focus.
    /// </summary>
    public void SetForegroundWindow()
    {
      Win32Interop.ActivateWindow(this.Handle);
    }

    /// <summary>
    /// Applies localization to the UI.
    /// </summary>
    protected virtual void ApplyLocalization()
    {
    }

    /// <summary>
    /// Starts wait mode on the form.
    /// </summary>
    protected void BeginAction()
    {
      this.BeginAction(false);
    }

    /// <summary>
    /// Starts wait mode on the form.
    /// </summary>
    /// <param name="allowCancel">if set to <c>true</c> the cancel button remains available to abort the action.</param>
    protected void BeginAction(bool allowCancel)
    {
      // UseWaitCursor keeps the wait cursor over the form's controls. Cursor.Current is set after
      // the button update, whose DoEvents could otherwise reset it, so the cursor changes at once.
      this.UseWaitCursor = true;

      this.OnActionStateChange(false, allowCancel);

      Cursor.Current = Cursors.WaitCursor;
    }

    /// <summary>
    /// Ends wait mode on the form.
    /// </summary>
    protected void EndAction()
    {
      // EndAction always re-enables both buttons, whatever allowCancel was passed to BeginAction.
      this.UseWaitCursor = false;

      Cursor.Current = Cursors.Default;

      this.OnActionStateChange(true, true);
    }

    /// <summary>
    /// Loads and applies saved window layout settings
    /// </summary>
    /// <seealso cref="AutoSaveLayout"/>
    protected virtual void LoadWindowLayout()
    {
      SettingsKey key;

      key = SettingsKey.DefaultSettings;

      key.LoadWindowMetrics(this);
    }

    /// <summary>
    /// Called when a long running operation is started or ended. Either disables or enables <see cref="AcceptButton"/> and <see cref="CancelButton"/> as well as
    /// setting the text of the latter to Abort.
    /// </summary>
    /// <remarks>This method is intended to be overridden in derived classes to add alternate handling of button
    /// enabling, or setting button text or icons.</remarks>
    /// <param name="finished">if set to <c>true</c> the action has finished.</param>
    /// <param name="allowCancel">if set to <c>true</c> the cancel button remains available to abort the action.</param>
    protected virtual void OnActionStateChange(bool finished, bool allowCancel)
    {
      Control acceptButton;
      Control cancelButton;

      acceptButton = this.AcceptButton as Control;

      if (acceptButton != null)
      {
        acceptButton.Enabled = finished;
      }

      cancelButton = this.CancelButton as Control;

      if (cancelButton != null)
      {
        if (finished)
        {
          cancelButton.Enabled = true;

          // The original cancel text is restored only when a previous BeginAction(true) saved it.
          // Clearing the saved text afterwards stops a later EndAction from writing stale text
          // back.
          if (!string.IsNullOrEmpty(_inputBoxText))
          {
            cancelButton.Text = _inputBoxText;
            _inputBoxText = null;
          }
        }
        else
        {
          // Cancellable actions keep the cancel button enabled and relabel it as abort. Otherwise
          // the button is disabled but its text is left alone.
          if (allowCancel)
          {
            _inputBoxText = cancelButton.Text;
            cancelButton.Text = Resources.Common_AbortButtonText;
          }
          else
          {
            cancelButton.Enabled = false;
          }
        }
      }

      // Pumps pending messages so the enabled state, button text and cursor repaint before the
      // long-running work blocks the UI thread. This also lets other queued input run at this
      // point.
      Application.DoEvents();
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
      Control control;

      base.OnEnabledChanged(e);

      // Mono disables the form while a modal dialog is open and enables it again when the dialog
      // closes, but without a window manager nothing activates the form, so the focus the dialog
      // took is not given back and no key reaches the form. The active control gets it back here.
      control = this.Enabled ? this.ActiveControl : null;

      while (control is ContainerControl container && container.ActiveControl != null)
      {
        control = container.ActiveControl;
      }

      control?.Focus();
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.FontChanged" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      // A changed font is also pushed to the tool strips, which do not inherit it the way other
      // controls do, and localization is applied again.
      if (!this.IsDesignTime())
      {
        this.ApplyToolStripFont(this);
        this.RefreshLocalization();
      }
    }

    /// <summary>
    /// Handles the <see cref="E:System.Windows.Forms.Form.FormClosed" /> event.
    /// </summary>
    /// <param name="e"><see cref="T:System.Windows.Forms.FormClosedEventArgs"></see> that contains the event data.</param>
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      // Unsubscribing is required because SystemEvents is static and would keep a closed form
      // alive and keep calling it. This undoes the subscription and registration made in OnLoad.
      Microsoft.Win32.SystemEvents.UserPreferenceChanged -= this.HandleUserPreferenceChanged;
      ApplicationFormCollection.Forms.RemoveForm(this);
      base.OnFormClosed(e);
    }

    /// <summary>
    /// Handles the <see cref="E:System.Windows.Forms.Form.FormClosing" /> event.
    /// </summary>
    /// <param name="e"><see cref="T:System.Windows.Forms.FormClosingEventArgs"></see> that contains the event data.</param>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      // The base call runs closing handlers first; the layout is saved only if none of them
      // cancelled the close.
      base.OnFormClosing(e);

      if (!e.Cancel)
      {
        if (_autoSaveLayout)
        {
          this.SaveWindowLayout();
        }
      }
    }

    /// <summary>
    /// Called when the form is first shown.
    /// </summary>
    /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
    protected virtual void OnFormInitialized(EventArgs e)
    {
      // Settings are reached here only after the handle exists and the form is first shown. Flat
      // styles come before the layout and font so the later font change remeasures the
      // system-styled controls.
      this.IsInitialized = true;

      if (!this.IsDesignTime())
      {
        this.SetFlatStyles();

        if (_autoSaveLayout)
        {
          // Loading the layout depends on settings being present. SaveWindowLayout makes the same
          // check separately.
          if (SettingsKey.DefaultSettings != null)
          {
            this.LoadWindowLayout();
          }
        }

        this.UpdateFont();
      }
    }

    /// <summary>
    /// Called when load.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected override void OnLoad(EventArgs e)
    {
      // These steps are skipped at design time, so the designer's form is never subscribed to
      // system events or added to the application form list.
      if (!this.IsDesignTime())
      {
        // Forced to Font before base.OnLoad, because the property is hidden from the designer and
        // a derived form may not have set it.
        this.AutoScaleMode = AutoScaleMode.Font;
        Microsoft.Win32.SystemEvents.UserPreferenceChanged += this.HandleUserPreferenceChanged;
        ApplicationFormCollection.Forms.AddForm(this);
      }

      base.OnLoad(e);
    }

    /// <summary>
    /// Raises the <see cref="E:Shown"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> object that contains the event data.</param>
    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      if (!this.IsDesignTime())
      {
        // Applies only to top-level sizable forms that have no minimum size of their own and whose
        // first size was captured in WmWindowPosChanged.
        if (this.MinimumSize.IsEmpty &&
            !this.IsMdiChild &&
            !_defaultSize.IsEmpty &&
            (this.FormBorderStyle == FormBorderStyle.Sizable ||
             this.FormBorderStyle == FormBorderStyle.SizableToolWindow))
        {
          // make default minimum size what the designer wants
          this.MinimumSize = _defaultSize;
        }
      }
    }

    /// <summary>
    /// Raises the <see cref="WindowStateChanged"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnWindowStateChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_windowStateChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Performs the action defined in the action parameter while maintaining wait cursor state
    /// </summary>
    /// <param name="callback">The callback.</param>
    protected void PerformAction(Action callback)
    {
      // Goes through BeginAction(false), so the cancel button is disabled for the whole callback.
      // The finally block restores the buttons and cursor even when the callback throws.
      this.BeginAction();

      try
      {
        callback();
      }
      finally
      {
        this.EndAction();
      }
    }

    /// <summary>
    /// Processes a command key.
    /// </summary>
    /// <param name="msg">A <see cref="Message" />, passed by reference, that represents the window message to process.</param>
    /// <param name="keyData">One of the <see cref="Keys" /> values that represents the key to process.</param>
    /// <returns>
    /// true if the character was processed; otherwise, false.
    /// </returns>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      bool result;

      // F1 is consumed only when a topic is set; otherwise the key passes on so that normal
      // HelpRequested handling still works.
      if (keyData == Keys.F1 && !string.IsNullOrEmpty(_helpTopic))
      {
        this.PerformHelpButtonClick();

        result = true;
      }
      else
      {
        result = base.ProcessCmdKey(ref msg, keyData);
      }

      return result;
    }

    /// <summary>
    /// Save window layout settings when form is closed
    /// </summary>
    protected virtual void SaveWindowLayout()
    {
      SettingsKey key;

      key = SettingsKey.DefaultSettings;

      if (key != null)
      {
        key.SaveWindowMetrics(this);
      }
    }

    /// <summary>
    /// Updates buttons, radio buttons, check boxes and combo boxes to use <see cref="FlatStyle.System"/>.
    /// </summary>
    /// <remarks>
    /// Only controls with a <see cref="FlatStyle"/> of <see cref="FlatStyle.Standard"/> are updated, as other values are considered to be
    /// intentionally set. Additionally, buttons with either an <see cref="ButtonBase.Image"/> or <see cref="Control.BackgroundImage"/>
    /// are not modified, as this will typically result in images beings replaced by native buttons.
    /// </remarks>
    protected void SetFlatStyles()
    {
      Queue<Control> queue;

      queue = new Queue<Control>();

      queue.Enqueue(this);

      while (queue.Count > 0)
      {
        Control controlToProcess;

        controlToProcess = queue.Dequeue();

        // An exact type match on Button skips subclasses, which may draw themselves. A control
        // that is converted is not walked further, and the same is true for combo boxes.
        if (controlToProcess is System.Windows.Forms.ButtonBase buttonToProcess &&
            (buttonToProcess.GetType() == typeof(System.Windows.Forms.Button) || buttonToProcess is RadioButton || buttonToProcess is CheckBox))
        {
          if (buttonToProcess.FlatStyle == FlatStyle.Standard &&
              buttonToProcess.Image == null &&
              buttonToProcess.BackgroundImage == null)
          {
            buttonToProcess.FlatStyle = FlatStyle.System;
          }
        }
        else if (controlToProcess is ComboBox comboBoxToProcess)
        {
          if (comboBoxToProcess.FlatStyle == FlatStyle.Standard)
          {
            comboBoxToProcess.FlatStyle = FlatStyle.System;
          }
        }
        else if (controlToProcess.Controls.Count > 0)
        {
          // process children
          foreach (Control childControl in controlToProcess.Controls)
          {
            queue.Enqueue(childControl);
          }
        }
      }
    }

    /// <summary>
    /// Handles the WM_SHOWWINDOW message, initializing the form the first time it becomes visible.
    /// </summary>
    /// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message"></see> to process.</param>
    protected virtual void WmShowWindow(ref Message m)
    {
      bool visible;
      visible = m.WParam != IntPtr.Zero;

      // Only the first visible WM_SHOWWINDOW counts. The flag is set before OnFormInitialized
      // runs, so hiding and showing the form again never loads the layout or applies the font
      // twice. At design time the flag stays unset.
      if (visible)
      {
        if (!_isFormVisible)
        {
          if (!this.IsDesignTime())
          {
            _isFormVisible = true;
            this.OnFormInitialized(EventArgs.Empty);
          }
        }
      }
    }

    /// <summary>
    /// Called when [WM_WINDOWPOSCHANGED].
    /// </summary>
    /// <param name="m">The message instance.</param>
    /// <returns><see langword="true" /> if handled; otherwise, <see langword="false" />.</returns>
    protected bool WmWindowPosChanged(ref Message m)
    {
      NativeStructs.WINDOWPLACEMENT placement;
      bool result;
      FormWindowState? state;

      placement = Win32Interop.GetPlacement(m.HWnd);

      result = false;

      // The first WM_WINDOWPOSCHANGED records the normal-position size exactly once; OnShown later
      // uses it as the minimum size. For example, a rectangle with left 100, right 740, top 50 and
      // bottom 530 gives 640 x 480.
      if (_defaultSize.IsEmpty)
      {
        _defaultSize = new Size(placement.rcNormalPosition.right - placement.rcNormalPosition.left, placement.rcNormalPosition.bottom - placement.rcNormalPosition.top);
      }

      switch ((NativeConstants.SW)placement.showCmd)
      {
        case NativeConstants.SW.SHOWMINIMIZED:
          state = FormWindowState.Minimized;
          break;
        case NativeConstants.SW.SHOWMAXIMIZED:
          state = FormWindowState.Maximized;
          break;
        case NativeConstants.SW.SHOWNORMAL:
          state = FormWindowState.Normal;
          break;
        // Any other show command raises no event and returns false, so WndProc forwards the
        // message to the base as usual.
        default:
          state = null;
          break;
      }

      // For a recognised state the base WndProc runs first, so Form updates its own state and
      // bounds before handlers of WindowStateChanged read them. Returning true stops WndProc from
      // passing the message to the base a second time.
      if (state.HasValue)
      {
        result = true;
        base.WndProc(ref m);
        this.OnWindowStateChanged(EventArgs.Empty);
      }

      return result;
    }

    /// <summary>
    /// This function is called when a Windows message from the parent form is sent to this component
    /// so that the user can process it before it is sent to the Windows DefWindowProc function.
    /// </summary>
    /// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message"></see> to process.</param>
    protected override void WndProc(ref Message m)
    {
      const int WM_WINDOWPOSCHANGED = 0x0047;
      const int WM_SHOWWINDOW = 0x0018;
      const int WM_SYSCOMMAND = 0x0112; // WM_SYSCOMMAND

      int message;
      bool handled;

      handled = false;

      message = m.Msg;

      switch (message)
      {
        case WM_SHOWWINDOW:
          this.WmShowWindow(ref m);
          break;
        case WM_WINDOWPOSCHANGED:
          handled = this.WmWindowPosChanged(ref m);
          break;
        case WM_SYSCOMMAND:
          handled = this.Wm_SysCommand(ref m);
          break;
      }

      if (!handled)
      {
        base.WndProc(ref m);
      }
    }

    private void ApplyDefaultFont()
    {
      this.Font = this.DefaultFont;
    }

    private void RefreshLocalization()
    {
      // With no language folders the localization pass is skipped entirely. Layout is suspended so
      // that many text changes cause only one layout pass.
      if (TranslationProvider.LanguageFoldersPresent)
      {
        this.SuspendLayout();
        this.ApplyLocalization();
        this.ResumeLayout();
      }
    }

    private void ApplyToolStripFont(ContainerControl container)
    {
      int i;

      // Only the direct children of the container are scanned, plus the four panels of a
      // ToolStripContainer. A tool strip nested inside any other container is not reached.
      for (i = 0; i < container.Controls.Count; i++)
      {
        Control control;

        control = container.Controls[i];

        if (control is System.Windows.Forms.ToolStrip toolStrip)
        {
          ToolStrip.SetItemsFont(toolStrip, this.Font);
        }
        else if (control is ToolStripContainer toolStripContainer)
        {
          this.ApplyToolStripFont(toolStripContainer.TopToolStripPanel);
          this.ApplyToolStripFont(toolStripContainer.LeftToolStripPanel);
          this.ApplyToolStripFont(toolStripContainer.BottomToolStripPanel);
          this.ApplyToolStripFont(toolStripContainer.RightToolStripPanel);
        }
      }
    }

    private Font DefaultFont
    {
      get
      {
        Font result;
        SettingsKey key;

        key = SettingsKey.DefaultSettings;

        if (key == null)
        {
          result = null;
        }
        else
        {
          result = key.GetFont("WindowFont");
        }

        // Falls back to the application default when no settings exist or no WindowFont entry is
        // stored, so this never returns null unless DefaultWindowFont is null.
        if (result == null)
        {
          result = SettingsKey.DefaultWindowFont;
        }

        return result;
      }
    }

    private void UpdateFont()
    {
      Font font;

      // Setting an equal font would not raise FontChanged, and localization is applied from
      // OnFontChanged. So that branch calls RefreshLocalization directly, which makes sure
      // localization runs exactly once either way.
      font = this.DefaultFont;

      if (!this.Font.Equals(font))
      {
        this.Font = font;
      }
      else
      {
        this.RefreshLocalization();
      }
    }

    /// <summary>
    /// Handles the user preference changed event occurring
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="args">The event data.</param>
    private void HandleUserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs args)
    {
      // Only window-metric changes re-apply the font. Because it goes through the Font setter,
      // OnFontChanged then refreshes the tool strips and localization.
      if (args.Category == Microsoft.Win32.UserPreferenceCategory.Window)
      {
        this.ApplyDefaultFont();
      }
    }

    private bool Wm_SysCommand(ref Message e)
    {
      const int HELP_SC = 61824;

      bool result;

      // The title-bar help button arrives as a system command with this value. It is consumed
      // whether or not a help topic is set, so the default context-help mode is never entered.
      if ((int)e.WParam == HELP_SC)
      {
        result = true;

        this.PerformHelpButtonClick();
      }
      else
      {
        result = false;
      }

      return result;
    }

    #endregion

  }
}
