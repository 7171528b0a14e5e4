/*
 * A dialog form that hides instead of closing when the user closes it, and can fade while
 * inactive. When EnableWindowTransparency is on, OnActivated and OnDeactivate set Opacity to
 * ActivateAlpha or InactivateAlpha. OnFormClosing cancels a user close and hides the form, unless
 * Close(true) set _closeOnDemand first. For other close reasons it brings a visible, non-minimized
 * owner to the foreground.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  public class FloatingDialog : Dialog
  {
    #region Instance Fields

    /// <summary>
    /// Set only by Close(bool) and read in OnFormClosing. It stays at its last value, so after
    /// Close(true) later user closes also close for real.
    /// </summary>
    private bool _closeOnDemand;
    private double _activateAlpha;

    private bool _enableWindowTransparency;
    private double _inactivateAlpha;

    #endregion Instance Fields

    #region Constructors and Destructors

    public FloatingDialog()
    {
      this.InitializeComponent();

      // An active dialog is fully opaque. An inactive one drops to 75% opacity, but only if
      // EnableWindowTransparency is turned on.
      this.ActivateAlpha = 1.0f;
      this.InactivateAlpha = 0.75f;
    }

    #endregion Constructors and Destructors

    #region Public Properties

    [Category("Appearance")]
    [DefaultValue(1)]
    public double ActivateAlpha
    {
      get
      {
        return _activateAlpha;
      }

      set
      {
        _activateAlpha = value;
      }
    }  // property ActivateAlpha

    [Category("Appearance")]
    [DefaultValue(false)]
    public bool EnableWindowTransparency
    {
      get
      {
        return _enableWindowTransparency;
      }

      set
      {
        _enableWindowTransparency = value;
      }
    }  // property EnableWindowTransparency

    [Category("Appearance")]
    [DefaultValue(0.75)]
    public double InactivateAlpha
    {
      get
      {
        return _inactivateAlpha;
      }

      set
      {
        _inactivateAlpha = value;
      }
    }  // property InactivateAlpha

    #endregion Public Properties

    #region Public Methods and Operators

    public void Close(bool forceClose)
    {
      // The flag must be set before Close() because OnFormClosing reads it during that call.
      _closeOnDemand = forceClose;
      this.Close();
    }  // method Close

    #endregion Public Methods and Operators

    #region Methods

    protected override void OnActivated(EventArgs e)
    {
      base.OnActivated(e);

      if (this.EnableWindowTransparency)
      {
        this.Opacity = this.ActivateAlpha;
      }  // if
    }  // method OnActivated

    protected override void OnDeactivate(EventArgs e)
    {
      base.OnDeactivate(e);

      if (this.EnableWindowTransparency)
      {
        this.Opacity = this.InactivateAlpha;
      }  // if
    }  // method OnDeactivate

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      if (!_closeOnDemand)
      {
        if (e.CloseReason == CloseReason.UserClosing)
        {
          // Cancelling keeps the form and its state alive, and Hide makes it look closed so it can
          // be shown again later.
          e.Cancel = true;
          this.Hide();
        }
        else if (Owner != null && Owner.Visible && Owner.WindowState != FormWindowState.Minimized)
        {
          // This runs for closes not started by the user, such as the owner or application
          // shutting down. Focus goes back to the owner only if it is visible and not minimized.
          Extensions.SetForegroundWindow(Owner);
        }  // if
      }  // if

      base.OnFormClosing(e);
    }  // method OnFormClosing

    #endregion Methods

    #region Methods

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // FloatingDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(437, 232);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.ResumeLayout(false);

    }  // method InitializeComponent

    #endregion Methods
  }  // class FloatingDialog
}
