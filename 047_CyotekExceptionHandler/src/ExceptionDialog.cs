/*
 * Shows the dialog raised for an exception and lets the user add a description and an optional
 * email address before a report goes out. The constructor records the exception and a UTC start
 * time and preloads the email fields from saved settings. View Details builds the same packet for
 * preview without sending it. Closing is where the decision is made: Submit and Cancel only set
 * DialogResult and call Close. OnFormClosing then sends the report if the send checkbox is ticked,
 * or asks the user to confirm if it is not.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;

namespace Cyotek.ExceptionHandler
{
  /// <summary>
  /// UI for capturing extra details from the user.
  /// </summary>
  internal class ExceptionDialog : ErrorDialog
  {
    #region Fields

    private readonly Exception _exception;

    /// <summary>
    /// Taken once at construction and passed unchanged to both the preview packet and the sent
    /// report.
    /// </summary>
    private readonly DateTime _startTime;

    private string[] _logFiles;

    /// <summary>
    /// Switches the submit button caption and the wording of the close confirmation.
    /// </summary>
    private readonly bool _isFinalDialog;
    private IContainer _components;
    private CheckBox _emailCheckBox;
    private Label _attributesLabel;
    private TextBox _attributesTextBox;
    private Button _viewDetailsButton;
    private Label _emailLabel;
    private TextBox _emailTextBox;
    private Panel _topPanel;
    private Label _topSubtitleLabel;
    private Label _bugSubmittedLabel;
    private Panel _detailsPanel;
    private Button _cancelButton;
    private Button _submitButton;
    private Label _topTitleLabel;
    private Label label1;
    private CheckBox _sendReportCheckBox;
    private HelpLinkLabel _helpLinkLabel;

    #endregion

    #region Constructors

    public ExceptionDialog()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// logFiles becomes AdditionalInfo, which goes into both the preview packet and the report.
    /// </summary>
    public ExceptionDialog(Exception exception, bool isFinalDialog, string[] logFiles)
      : this()
    {
      _exception = exception;
      _startTime = DateTime.UtcNow;
      _emailTextBox.Text = ErrorReporter.ReadSetting<string>(StringResources.GetCachedString(24362), string.Empty);
      _emailCheckBox.Checked = ErrorReporter.ReadSetting<bool>(StringResources.GetCachedString(24456), false);
      this.AdditionalInfo = logFiles;
      _isFinalDialog = isFinalDialog;
    }

    #endregion

    #region Properties

    public string[] AdditionalInfo
    {
      get { return _logFiles; }
      set { _logFiles = value; }
    }

    private bool IsFinalDialog
    {
      get { return _isFinalDialog; }
    }

    #endregion

    #region Overridden Methods

    /// <summary>
    /// Runs for every close path, including both buttons and the title bar. The outcome depends
    /// only on the send checkbox, not on which DialogResult was set.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      if (_sendReportCheckBox.Checked)
      {
        // A failed send cancels the close, so the dialog stays open and the user can retry or
        // untick the box.
        e.Cancel = !this.CloseInReport();
      }
      else
      {
        string text;

        text = this.IsFinalDialog ? StringResources.GetCachedString(22625) : StringResources.GetCachedString(22571);
        // Answering No keeps the dialog open.
        e.Cancel = MessageBox.Show(ErrorReporter.ExpandPlaceholders(string.Format(StringResources.GetCachedString(22746), text)), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No;
      }

      base.OnFormClosing(e);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      if (this.IsFinalDialog)
      {
        _submitButton.Text = StringResources.GetCachedString(22477);
      }
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // Brings the dialog to the front and plays the system sound.
      NativeMethods.SetForegroundWindow(this.Handle);
      SystemSounds.Hand.Play();
    }

    #endregion

    private void EmailCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      _emailLabel.Enabled = _emailCheckBox.Checked;
      _emailTextBox.Enabled = _emailCheckBox.Checked;
    }

    /// <summary>
    /// Builds the packet from the current description and email box text for display only. Nothing
    /// is sent or saved here.
    /// </summary>
    private void ViewDetailsButton_Click(object sender, EventArgs e)
    {
      string text;

      Cursor.Current = Cursors.WaitCursor;

      text = ErrorReporter.BuildPacket(_exception, _startTime, false, _attributesTextBox.Text, string.Empty, _emailTextBox.Text, this.AdditionalInfo).ToString(true);

      Cursor.Current = Cursors.Default;

      using (ExceptionDetailsDialog dialog = new ExceptionDetailsDialog(text))
      {
        dialog.ShowDialog(this);
      }
    }

    /// <summary>
    /// Draws a two-pixel etched line along the bottom edge of the banner, dark above light. With a
    /// panel height of 59, the dark line is at y=57 and the light line at y=58.
    /// </summary>
    private void TopPanel_Paint(object sender, PaintEventArgs e)
    {
      int lineHeight;
      Size clientSize;

      clientSize = _topPanel.ClientSize;

      lineHeight = _topPanel.ClientSize.Height - 2;

      e.Graphics.DrawLine(SystemPens.ControlLight, 0, lineHeight + 1, clientSize.Width, lineHeight + 1);
      e.Graphics.DrawLine(SystemPens.ControlDark, 0, lineHeight, clientSize.Width, lineHeight);
    }

    private void HelpLinkLabel_Click(object sender, EventArgs e)
    {
      ExceptionManager.OpenHelpLink();
    }

    private void SubmitButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    /// <summary>
    /// Disables the details panel while the send runs so the user cannot edit fields mid-send. It
    /// stores the email choice in settings, sends the report, then re-enables the panel. The return
    /// value decides whether the dialog may close.
    /// </summary>
    private bool CloseInReport()
    {
      string email;
      string userName;
      bool success;

      Cursor.Current = Cursors.WaitCursor;

      _detailsPanel.Enabled = false;

      userName = ErrorReporter.ReadSetting<string>(StringResources.GetCachedString(22469), string.Empty);
      // With the email checkbox off, an empty address is both saved and sent, even if the text box
      // still holds text.
      email = _emailCheckBox.Checked ? _emailTextBox.Text : string.Empty;

      ErrorReporter.WriteSetting(StringResources.GetCachedString(22526), email);
      ErrorReporter.WriteSetting(StringResources.GetCachedString(22507), _emailCheckBox.Checked);

      // The single exception is wrapped in an array for the send call.
      success = ErrorReporter.SendReport(new[] { _exception }, _startTime, false, userName, email, _attributesTextBox.Text, this.AdditionalInfo);

      _detailsPanel.Enabled = true;
      Cursor.Current = Cursors.Default;

      return success;
    }

    private void SendReportCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      _attributesLabel.Enabled = _sendReportCheckBox.Checked;
      _attributesTextBox.Enabled = _sendReportCheckBox.Checked;
    }

    protected override void Dispose(bool disposing)
    {
      // _components may be null when the designer added no components, hence the check.
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Windows Forms Designer generated code

    /// <summary>
    /// Builds the layout: a banner panel docked at the top and a details panel filling the rest.
    /// The send checkbox starts checked, and the email label and box start disabled until their
    /// checkbox enables them.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionDialog));
      this._cancelButton = new System.Windows.Forms.Button();
      this._submitButton = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this._emailTextBox = new System.Windows.Forms.TextBox();
      this._emailLabel = new System.Windows.Forms.Label();
      this._emailCheckBox = new System.Windows.Forms.CheckBox();
      this._attributesTextBox = new System.Windows.Forms.TextBox();
      this._attributesLabel = new System.Windows.Forms.Label();
      this._viewDetailsButton = new System.Windows.Forms.Button();
      this._sendReportCheckBox = new System.Windows.Forms.CheckBox();
      this._bugSubmittedLabel = new System.Windows.Forms.Label();
      this._topSubtitleLabel = new System.Windows.Forms.Label();
      this._topTitleLabel = new System.Windows.Forms.Label();
      this._topPanel = new System.Windows.Forms.Panel();
      this._detailsPanel = new System.Windows.Forms.Panel();
      this._helpLinkLabel = new Cyotek.ExceptionHandler.HelpLinkLabel();
      this._topPanel.SuspendLayout();
      this._detailsPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _cancelButton
      // 
      this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._cancelButton.Location = new System.Drawing.Point(324, 336);
      this._cancelButton.Name = StringResources.GetCachedString(22500);
      this._cancelButton.Size = new System.Drawing.Size(75, 23);
      this._cancelButton.TabIndex = 8;
      this._cancelButton.Text = StringResources.GetCachedString(22035);
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
      // 
      // _submitButton
      // 
      this._submitButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._submitButton.Location = new System.Drawing.Point(243, 336);
      this._submitButton.Name = StringResources.GetCachedString(22037);
      this._submitButton.Size = new System.Drawing.Size(75, 23);
      this._submitButton.TabIndex = 7;
      this._submitButton.Text = StringResources.GetCachedString(22023);
      this._submitButton.UseVisualStyleBackColor = true;
      this._submitButton.Click += new System.EventHandler(this.SubmitButton_Click);
      // 
      // label1
      // 
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(37, 308);
      this.label1.Name = StringResources.GetCachedString(22076);
      this.label1.Size = new System.Drawing.Size(285, 13);
      this.label1.TabIndex = 5;
      this.label1.Text = StringResources.GetCachedString(22048);
      // 
      // _emailTextBox
      // 
      this._emailTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._emailTextBox.Enabled = false;
      this._emailTextBox.Location = new System.Drawing.Point(69, 271);
      this._emailTextBox.Name = StringResources.GetCachedString(22115);
      this._emailTextBox.Size = new System.Drawing.Size(217, 20);
      this._emailTextBox.TabIndex = 4;
      // 
      // _emailLabel
      // 
      this._emailLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this._emailLabel.AutoSize = true;
      this._emailLabel.Enabled = false;
      this._emailLabel.Location = new System.Drawing.Point(66, 255);
      this._emailLabel.Name = StringResources.GetCachedString(22167);
      this._emailLabel.Size = new System.Drawing.Size(75, 13);
      this._emailLabel.TabIndex = 3;
      this._emailLabel.Text = StringResources.GetCachedString(22149);
      // 
      // _emailCheckBox
      // 
      this._emailCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this._emailCheckBox.AutoSize = true;
      this._emailCheckBox.Location = new System.Drawing.Point(40, 235);
      this._emailCheckBox.Name = StringResources.GetCachedString(22197);
      this._emailCheckBox.Size = new System.Drawing.Size(253, 17);
      this._emailCheckBox.TabIndex = 2;
      this._emailCheckBox.Text = StringResources.GetCachedString(22238);
      this._emailCheckBox.UseVisualStyleBackColor = true;
      this._emailCheckBox.CheckedChanged += new System.EventHandler(this.EmailCheckBox_CheckedChanged);
      // 
      // _attributesTextBox
      // 
      this._attributesTextBox.AcceptsReturn = true;
      this._attributesTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._attributesTextBox.Location = new System.Drawing.Point(40, 117);
      this._attributesTextBox.Multiline = true;
      this._attributesTextBox.Name = StringResources.GetCachedString(22255);
      this._attributesTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this._attributesTextBox.Size = new System.Drawing.Size(359, 100);
      this._attributesTextBox.TabIndex = 1;
      // 
      // _attributesLabel
      // 
      this._attributesLabel.AutoSize = true;
      this._attributesLabel.Location = new System.Drawing.Point(37, 101);
      this._attributesLabel.Name = StringResources.GetCachedString(21791);
      this._attributesLabel.Size = new System.Drawing.Size(59, 13);
      this._attributesLabel.TabIndex = 0;
      this._attributesLabel.Text = StringResources.GetCachedString(21769);
      // 
      // _viewDetailsButton
      // 
      this._viewDetailsButton.Location = new System.Drawing.Point(40, 64);
      this._viewDetailsButton.Name = StringResources.GetCachedString(21764);
      this._viewDetailsButton.Size = new System.Drawing.Size(75, 23);
      this._viewDetailsButton.TabIndex = 11;
      this._viewDetailsButton.Text = StringResources.GetCachedString(21814);
      this._viewDetailsButton.UseVisualStyleBackColor = true;
      this._viewDetailsButton.Click += new System.EventHandler(this.ViewDetailsButton_Click);
      // 
      // _sendReportCheckBox
      // 
      this._sendReportCheckBox.AutoSize = true;
      this._sendReportCheckBox.Checked = true;
      this._sendReportCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      this._sendReportCheckBox.Location = new System.Drawing.Point(12, 41);
      this._sendReportCheckBox.Name = StringResources.GetCachedString(21794);
      this._sendReportCheckBox.Size = new System.Drawing.Size(255, 17);
      this._sendReportCheckBox.TabIndex = 10;
      this._sendReportCheckBox.Text = StringResources.GetCachedString(21855);
      this._sendReportCheckBox.UseVisualStyleBackColor = true;
      this._sendReportCheckBox.CheckedChanged += new System.EventHandler(this.SendReportCheckBox_CheckedChanged);
      // 
      // _bugSubmittedLabel
      // 
      this._bugSubmittedLabel.AutoSize = true;
      this._bugSubmittedLabel.Location = new System.Drawing.Point(12, 14);
      this._bugSubmittedLabel.Name = StringResources.GetCachedString(21859);
      this._bugSubmittedLabel.Size = new System.Drawing.Size(350, 13);
      this._bugSubmittedLabel.TabIndex = 9;
      this._bugSubmittedLabel.Text = StringResources.GetCachedString(21914);
      // 
      // _topSubtitleLabel
      // 
      this._topSubtitleLabel.AutoSize = true;
      this._topSubtitleLabel.Location = new System.Drawing.Point(12, 33);
      this._topSubtitleLabel.Name = StringResources.GetCachedString(21971);
      this._topSubtitleLabel.Size = new System.Drawing.Size(263, 13);
      this._topSubtitleLabel.TabIndex = 1;
      this._topSubtitleLabel.Text = StringResources.GetCachedString(21961);
      // 
      // _topTitleLabel
      // 
      this._topTitleLabel.AutoSize = true;
      this._topTitleLabel.Font = new System.Drawing.Font(StringResources.GetCachedString(21523), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._topTitleLabel.Location = new System.Drawing.Point(12, 9);
      this._topTitleLabel.Name = StringResources.GetCachedString(21508);
      this._topTitleLabel.Size = new System.Drawing.Size(211, 13);
      this._topTitleLabel.TabIndex = 0;
      this._topTitleLabel.Tag = "";
      this._topTitleLabel.Text = StringResources.GetCachedString(21555);
      // 
      // _topPanel
      // 
      this._topPanel.BackColor = System.Drawing.SystemColors.Window;
      this._topPanel.Controls.Add(this._topTitleLabel);
      this._topPanel.Controls.Add(this._topSubtitleLabel);
      this._topPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this._topPanel.Location = new System.Drawing.Point(0, 0);
      this._topPanel.Name = StringResources.GetCachedString(21591);
      this._topPanel.Size = new System.Drawing.Size(411, 59);
      this._topPanel.TabIndex = 0;
      this._topPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.TopPanel_Paint);
      // 
      // _detailsPanel
      // 
      this._detailsPanel.Controls.Add(this._helpLinkLabel);
      this._detailsPanel.Controls.Add(this._bugSubmittedLabel);
      this._detailsPanel.Controls.Add(this._cancelButton);
      this._detailsPanel.Controls.Add(this._sendReportCheckBox);
      this._detailsPanel.Controls.Add(this._submitButton);
      this._detailsPanel.Controls.Add(this._viewDetailsButton);
      this._detailsPanel.Controls.Add(this.label1);
      this._detailsPanel.Controls.Add(this._attributesLabel);
      this._detailsPanel.Controls.Add(this._emailTextBox);
      this._detailsPanel.Controls.Add(this._attributesTextBox);
      this._detailsPanel.Controls.Add(this._emailLabel);
      this._detailsPanel.Controls.Add(this._emailCheckBox);
      this._detailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._detailsPanel.Location = new System.Drawing.Point(0, 59);
      this._detailsPanel.Name = StringResources.GetCachedString(21574);
      this._detailsPanel.Size = new System.Drawing.Size(411, 371);
      this._detailsPanel.TabIndex = 1;
      // 
      // _helpLinkLabel
      // 
      this._helpLinkLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this._helpLinkLabel.HoverForeColor = System.Drawing.Color.Empty;
      this._helpLinkLabel.Location = new System.Drawing.Point(12, 343);
      this._helpLinkLabel.Name = StringResources.GetCachedString(21617);
      this._helpLinkLabel.PressedForeColor = System.Drawing.Color.Empty;
      this._helpLinkLabel.Size = new System.Drawing.Size(67, 14);
      this._helpLinkLabel.TabIndex = 6;
      this._helpLinkLabel.Text = StringResources.GetCachedString(21656);
      this._helpLinkLabel.Click += new System.EventHandler(this.HelpLinkLabel_Click);
      // 
      // ExceptionDialog
      // 
      this.AcceptButton = this._submitButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._cancelButton;
      this.ClientSize = new System.Drawing.Size(411, 430);
      this.Controls.Add(this._detailsPanel);
      this.Controls.Add(this._topPanel);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringResources.GetCachedString(21643))));
      this.Name = StringResources.GetCachedString(21638);
      this.ShowIcon = true;
      this.ShowInTaskbar = true;
      this.Text = StringResources.GetCachedString(21684);
      this._topPanel.ResumeLayout(false);
      this._topPanel.PerformLayout();
      this._detailsPanel.ResumeLayout(false);
      this._detailsPanel.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
