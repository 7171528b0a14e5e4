using System.Windows.Forms;

namespace Cyotek.ExceptionHandler
{
  partial class ErrorReportForm
  {
    #region Fields

    private System.ComponentModel.IContainer components;

    private Panel _buttonPanel;

    private Button _closeButton;

    private AutoHeightLabel _errorMessageLabel;

    private Panel _gradientPanel;

    private TextBox _eventUriTextBox;

    #endregion

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      _gradientPanel = new Panel();
      _eventUriTextBox = new TextBox();
      _goBackLabel = new HelpLinkLabel();
      _closeButton = new Button();
      _errorMessageLabel = new AutoHeightLabel();
      _buttonPanel = new Panel();
      _gradientPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _gradientPanel
      // 
      _gradientPanel.BackColor = System.Drawing.SystemColors.Control;
      _gradientPanel.Controls.Add(_eventUriTextBox);
      _gradientPanel.Controls.Add(_goBackLabel);
      _gradientPanel.Controls.Add(_closeButton);
      _gradientPanel.Dock = DockStyle.Bottom;
      _gradientPanel.ForeColor = System.Drawing.SystemColors.ControlText;
      _gradientPanel.Location = new System.Drawing.Point(0, 286);
      _gradientPanel.Name = "_gradientPanel";
      _gradientPanel.Size = new System.Drawing.Size(429, 63);
      _gradientPanel.TabIndex = 2;
      _gradientPanel.Paint += this.RectanglePanelPaint;
      // 
      // _closeButton
      // 
      _closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      _closeButton.Location = new System.Drawing.Point(342, 28);
      _closeButton.Name = "_closeButton";
      _closeButton.Size = new System.Drawing.Size(75, 23);
      _closeButton.TabIndex = 2;
      _closeButton.Text = "Close";
      _closeButton.UseVisualStyleBackColor = true;
      _closeButton.Click += this.CloseButtonOnClick;
      // 
      // _buttonPanel
      // 
      _buttonPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      _buttonPanel.AutoScroll = true;
      _buttonPanel.Location = new System.Drawing.Point(12, 53);
      _buttonPanel.Margin = new Padding(3, 9, 3, 3);
      _buttonPanel.Name = "_buttonPanel";
      _buttonPanel.Size = new System.Drawing.Size(405, 227);
      _buttonPanel.TabIndex = 1;
      // 
      // _errorMessageLabel
      // 
      _errorMessageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      _errorMessageLabel.Location = new System.Drawing.Point(12, 18);
      _errorMessageLabel.Margin = new Padding(3, 9, 3, 0);
      _errorMessageLabel.Name = "_errorMessageLabel";
      _errorMessageLabel.Size = new System.Drawing.Size(405, 13);
      _errorMessageLabel.TabIndex = 0;
      _errorMessageLabel.Text = "An unhandled exception has occurred in {PROGRAM}.";
      // 
      // _eventUriTextBox
      // 
      _eventUriTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      _eventUriTextBox.BorderStyle = BorderStyle.None;
      _eventUriTextBox.Location = new System.Drawing.Point(9, 38);
      _eventUriTextBox.Name = "_eventUriTextBox";
      _eventUriTextBox.ReadOnly = true;
      _eventUriTextBox.Size = new System.Drawing.Size(83, 13);
      _eventUriTextBox.TabIndex = 1;
      _eventUriTextBox.Text = string.Empty;
      // 
      // _goBackLabel
      // 
      _goBackLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      _goBackLabel.Location = new System.Drawing.Point(9, 18);
      _goBackLabel.Name = "_goBackLabel";
      _goBackLabel.Size = new System.Drawing.Size(102, 14);
      _goBackLabel.TabIndex = 0;
      _goBackLabel.Text = "saved an event.";
      _goBackLabel.Click += this.GoBackLinkOnClick;
      // 
      // ExceptionHandlerForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.ClientSize = new System.Drawing.Size(429, 349);
      this.Controls.Add(_buttonPanel);
      this.Controls.Add(_errorMessageLabel);
      this.Controls.Add(_gradientPanel);
      this.ForeColor = System.Drawing.SystemColors.WindowText;
      this.Name = "ExceptionHandlerForm";
      this.Text = "Unhandled Exception";
      _gradientPanel.ResumeLayout(false);
      _gradientPanel.PerformLayout();
      this.ResumeLayout(false);
    }

    private HelpLinkLabel _goBackLabel;
    #endregion
  }
}
