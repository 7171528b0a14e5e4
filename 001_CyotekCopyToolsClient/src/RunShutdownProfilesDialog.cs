/*
 * Shows a dialog that runs the application's shutdown profiles and reports their progress through
 * Percent and StatusText, while the user picks what happens afterwards. The ExitMode constructor
 * preselects one of the four radio buttons. Otherwise the designer default, shutdown, stays
 * checked. The first time the form closes, it performs the chosen action: shutdown, restart or log
 * off through Win32Interop, or closing the owner form. On load, the two stop buttons are bound to
 * the registered stop-copy commands.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.Client.Properties;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.CopyTools.Commands;
using Cyotek.Win32;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Client
{
  public class RunShutdownProfilesDialog : Dialog
  {
    #region Fields

    /// <summary>
    /// Closing the owner also closes its owned forms, which can raise FormClosing here again, so
    /// this flag keeps the exit action to one run.
    /// </summary>
    private bool _exitProcessed;

    private IContainer components;

    private System.Windows.Forms.Label InstructionLabel;

    private System.Windows.Forms.Label StatusLabel;

    private System.Windows.Forms.ProgressBar ProgressBar;

    private Cyotek.Windows.Forms.GroupBox ExitModeGroupBox;

    private System.Windows.Forms.RadioButton ExitOnlyRadioButton;

    private System.Windows.Forms.RadioButton LogOffUserRadioButton;

    private System.Windows.Forms.RadioButton RestartComputerRadioButton;

    private System.Windows.Forms.RadioButton ShutdownComputerRadioButton;

    private Cyotek.ApplicationServices.Windows.Forms.CommandButton StopCopyButton;

    private Cyotek.ApplicationServices.Windows.Forms.CommandButton StopAllCopiesButton;

    #endregion

    #region Constructors

    public RunShutdownProfilesDialog()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// An ExitMode value outside these four cases leaves the designer default, shutdown, checked.
    /// </summary>
    public RunShutdownProfilesDialog(ExitMode exitMode)
      : this()
    {
      switch (exitMode)
      {
        case ExitMode.ExitOnly:
          this.ExitOnlyRadioButton.Checked = true;

          break;
        case ExitMode.ShutdownComputer:
          this.ShutdownComputerRadioButton.Checked = true;

          break;
        case ExitMode.RestartComputer:
          this.RestartComputerRadioButton.Checked = true;
          break;
        case ExitMode.LogOffUser:
          this.LogOffUserRadioButton.Checked = true;
          break;
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// No Minimum or Maximum is set, so the progress bar keeps its default 0 to 100 range, and
    /// values outside it throw.
    /// </summary>
    public int Percent
    {
      get { return this.ProgressBar.Value; }
      set { this.ProgressBar.Value = value; }
    }

    public string StatusText
    {
      get { return this.StatusLabel.Text; }
      set { this.StatusLabel.Text = value; }
    }

    #endregion

    #region Methods

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);

      if (!this._exitProcessed)
      {
        this._exitProcessed = true;

        // The checks run in this order, and Exit only is the fallback when no other button is
        // checked.
        if (this.ShutdownComputerRadioButton.Checked)
        {
          Win32Interop.ShutdownComputer();
        }
        else if (this.RestartComputerRadioButton.Checked)
        {
          Win32Interop.RestartComputer();
        }
        else if (this.LogOffUserRadioButton.Checked)
        {
          Win32Interop.LogOffComputer();
        }
        else
        {
          this.Owner.Close();
        }
      }
    }

    protected override void OnFormInitialized(EventArgs eventArgs)
    {
      base.OnFormInitialized(eventArgs);
      ((ICopyToolsApplication)ServiceManager.Current.Application).ProfilerRunner.RunShutDownProfiles();
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      this.StatusLabel.Font = new Font(this.Font, FontStyle.Bold);

      // The buttons get their behaviour from commands looked up by type in the shared command
      // manager.
      this.StopCopyButton.Attach(ServiceManager.Current.CommandManager[typeof(StopCopyCommand)]);
      this.StopAllCopiesButton.Attach(ServiceManager.Current.CommandManager[typeof(StopAllCopiesCommand)]);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Every control name and caption is read from ResourceStrings by numeric key.
    /// </summary>
    private void InitializeComponent()
    {
      this.InstructionLabel = new System.Windows.Forms.Label();
      this.StatusLabel = new System.Windows.Forms.Label();
      this.ProgressBar = new System.Windows.Forms.ProgressBar();
      this.ExitModeGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this.ExitOnlyRadioButton = new System.Windows.Forms.RadioButton();
      this.LogOffUserRadioButton = new System.Windows.Forms.RadioButton();
      this.RestartComputerRadioButton = new System.Windows.Forms.RadioButton();
      this.ShutdownComputerRadioButton = new System.Windows.Forms.RadioButton();
      this.StopCopyButton = new Cyotek.ApplicationServices.Windows.Forms.CommandButton();
      this.StopAllCopiesButton = new Cyotek.ApplicationServices.Windows.Forms.CommandButton();
      this.ExitModeGroupBox.SuspendLayout();
      this.SuspendLayout();
      //
      // InstructionLabel
      //
      this.InstructionLabel.AutoSize = true;
      this.InstructionLabel.Location = new System.Drawing.Point(12, 9);
      this.InstructionLabel.Name = ResourceStrings.fk(22729);
      this.InstructionLabel.Size = new System.Drawing.Size(223, 13);
      this.InstructionLabel.TabIndex = 0;
      this.InstructionLabel.Text = ResourceStrings.fk(22782);
      //
      // StatusLabel
      //
      this.StatusLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.StatusLabel.AutoEllipsis = true;
      this.StatusLabel.Location = new System.Drawing.Point(12, 22);
      this.StatusLabel.Name = ResourceStrings.fk(22740);
      this.StatusLabel.Size = new System.Drawing.Size(360, 13);
      this.StatusLabel.TabIndex = 1;
      //
      // ProgressBar
      //
      this.ProgressBar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.ProgressBar.Location = new System.Drawing.Point(12, 38);
      this.ProgressBar.Name = ResourceStrings.fk(23392);
      this.ProgressBar.Size = new System.Drawing.Size(360, 16);
      this.ProgressBar.TabIndex = 2;
      //
      // ExitModeGroupBox
      //
      this.ExitModeGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.ExitModeGroupBox.Controls.Add(this.ExitOnlyRadioButton);
      this.ExitModeGroupBox.Controls.Add(this.LogOffUserRadioButton);
      this.ExitModeGroupBox.Controls.Add(this.RestartComputerRadioButton);
      this.ExitModeGroupBox.Controls.Add(this.ShutdownComputerRadioButton);
      this.ExitModeGroupBox.Location = new System.Drawing.Point(12, 60);
      this.ExitModeGroupBox.Name = ResourceStrings.fk(23332);
      this.ExitModeGroupBox.Size = new System.Drawing.Size(418, 118);
      this.ExitModeGroupBox.TabIndex = 4;
      this.ExitModeGroupBox.TabStop = false;
      this.ExitModeGroupBox.Text = ResourceStrings.fk(22665);
      //
      // ExitOnlyRadioButton
      //
      this.ExitOnlyRadioButton.AutoSize = true;
      this.ExitOnlyRadioButton.Location = new System.Drawing.Point(6, 90);
      this.ExitOnlyRadioButton.Name = ResourceStrings.fk(22713);
      this.ExitOnlyRadioButton.Size = new System.Drawing.Size(99, 17);
      this.ExitOnlyRadioButton.TabIndex = 3;
      this.ExitOnlyRadioButton.Text = ResourceStrings.fk(22697);
      this.ExitOnlyRadioButton.UseVisualStyleBackColor = true;
      //
      // LogOffUserRadioButton
      //
      this.LogOffUserRadioButton.AutoSize = true;
      this.LogOffUserRadioButton.Location = new System.Drawing.Point(6, 67);
      this.LogOffUserRadioButton.Name = ResourceStrings.fk(22621);
      this.LogOffUserRadioButton.Size = new System.Drawing.Size(62, 17);
      this.LogOffUserRadioButton.TabIndex = 2;
      this.LogOffUserRadioButton.Text = ResourceStrings.fk(22720);
      this.LogOffUserRadioButton.UseVisualStyleBackColor = true;
      //
      // RestartComputerRadioButton
      //
      this.RestartComputerRadioButton.AutoSize = true;
      this.RestartComputerRadioButton.Location = new System.Drawing.Point(6, 44);
      this.RestartComputerRadioButton.Name = ResourceStrings.fk(22603);
      this.RestartComputerRadioButton.Size = new System.Drawing.Size(113, 17);
      this.RestartComputerRadioButton.TabIndex = 1;
      this.RestartComputerRadioButton.Text = ResourceStrings.fk(22582);
      this.RestartComputerRadioButton.UseVisualStyleBackColor = true;
      //
      // ShutdownComputerRadioButton
      //
      this.ShutdownComputerRadioButton.AutoSize = true;
      this.ShutdownComputerRadioButton.Checked = true;
      this.ShutdownComputerRadioButton.Location = new System.Drawing.Point(6, 21);
      this.ShutdownComputerRadioButton.Name = ResourceStrings.fk(22546);
      this.ShutdownComputerRadioButton.Size = new System.Drawing.Size(131, 17);
      this.ShutdownComputerRadioButton.TabIndex = 0;
      this.ShutdownComputerRadioButton.TabStop = true;
      this.ShutdownComputerRadioButton.Text = ResourceStrings.fk(22567);
      this.ShutdownComputerRadioButton.UseVisualStyleBackColor = true;
      //
      // StopCopyButton
      //
      this.StopCopyButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.StopCopyButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.StopCopyButton.Location = new System.Drawing.Point(378, 31);
      this.StopCopyButton.Name = ResourceStrings.fk(23407);
      this.StopCopyButton.ShowCommandText = false;
      this.StopCopyButton.Size = new System.Drawing.Size(23, 23);
      this.StopCopyButton.TabIndex = 5;
      this.StopCopyButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      //
      // StopAllCopiesButton
      //
      this.StopAllCopiesButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.StopAllCopiesButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.StopAllCopiesButton.Location = new System.Drawing.Point(407, 31);
      this.StopAllCopiesButton.Name = ResourceStrings.fk(22681);
      this.StopAllCopiesButton.ShowCommandText = false;
      this.StopAllCopiesButton.Size = new System.Drawing.Size(23, 23);
      this.StopAllCopiesButton.TabIndex = 6;
      this.StopAllCopiesButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      //
      // RunShutdownProfilesDialog
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(442, 190);
      this.ControlBox = false;
      this.Controls.Add(this.StopAllCopiesButton);
      this.Controls.Add(this.StopCopyButton);
      this.Controls.Add(this.ExitModeGroupBox);
      this.Controls.Add(this.ProgressBar);
      this.Controls.Add(this.StatusLabel);
      this.Controls.Add(this.InstructionLabel);
      this.Name = ResourceStrings.fk(23380);
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = ResourceStrings.fk(23354);
      this.ExitModeGroupBox.ResumeLayout(false);
      this.ExitModeGroupBox.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
