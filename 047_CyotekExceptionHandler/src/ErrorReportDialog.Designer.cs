using System;
using System.Windows.Forms;

namespace Cyotek.ExceptionHandler
{
  partial class ErrorReportDialog
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button _cancelButton;
    private System.Windows.Forms.TextBox MessageTextBox;
    private System.Windows.Forms.TextBox _errorDetailsTextBox;
    private System.Windows.Forms.RadioButton _includeRadioButton;
    private System.Windows.Forms.GroupBox _optionsGroupBox;
    private System.Windows.Forms.GroupBox _messageGroupBox;
    private System.Windows.Forms.Label _detailsLabel;
    private System.Windows.Forms.Label _toEmailLabel;
    private System.Windows.Forms.Label _fromEmailLabel;
    private AutoHeightLabel _captionTopLabel;
    private TextBox _toEmailTextBox;
    private RadioButton _emailRadioButton;
    private Button _okButton;

    private void InitializeComponent()
    {
      this._okButton = new System.Windows.Forms.Button();
      this._cancelButton = new System.Windows.Forms.Button();
      this._messageGroupBox = new System.Windows.Forms.GroupBox();
      this.MessageTextBox = new System.Windows.Forms.TextBox();
      this._captionTopLabel = new Cyotek.ExceptionHandler.AutoHeightLabel();
      this._errorDetailsTextBox = new System.Windows.Forms.TextBox();
      this._toEmailLabel = new System.Windows.Forms.Label();
      this._toEmailTextBox = new System.Windows.Forms.TextBox();
      this._detailsLabel = new System.Windows.Forms.Label();
      this._optionsGroupBox = new System.Windows.Forms.GroupBox();
      this._useWebLinkButton = new System.Windows.Forms.Label();
      this._emailRadioButton = new System.Windows.Forms.RadioButton();
      this._includeRadioButton = new System.Windows.Forms.RadioButton();
      this._fromEmailLabel = new System.Windows.Forms.Label();
      this._messageGroupBox.SuspendLayout();
      this._optionsGroupBox.SuspendLayout();
      this.SuspendLayout();

      // 
      // _okButton
      // 
      this._okButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._okButton.Location = new System.Drawing.Point(377, 12);
      this._okButton.Name = "_okButton";
      this._okButton.Size = new System.Drawing.Size(75, 23);
      this._okButton.TabIndex = 2;
      this._okButton.Text = "&OK";
      this._okButton.UseVisualStyleBackColor = true;
      this._okButton.Click += new System.EventHandler(this._okButton_Click);
      // 
      // _cancelButton
      // 
      this._cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._cancelButton.Location = new System.Drawing.Point(377, 41);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new System.Drawing.Size(75, 23);
      this._cancelButton.TabIndex = 3;
      this._cancelButton.Text = "&Cancel";
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
      // 
      // _messageGroupBox
      // 
      this._messageGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._messageGroupBox.Controls.Add(this.MessageTextBox);
      this._messageGroupBox.Controls.Add(this._captionTopLabel);
      this._messageGroupBox.Controls.Add(this._errorDetailsTextBox);
      this._messageGroupBox.Controls.Add(this._toEmailLabel);
      this._messageGroupBox.Controls.Add(this._toEmailTextBox);
      this._messageGroupBox.Controls.Add(this._detailsLabel);
      this._messageGroupBox.Location = new System.Drawing.Point(12, 136);
      this._messageGroupBox.Name = "_messageGroupBox";
      this._messageGroupBox.Size = new System.Drawing.Size(359, 293);
      this._messageGroupBox.TabIndex = 1;
      this._messageGroupBox.TabStop = false;
      this._messageGroupBox.Text = "Messa&ge";
      // 
      // MessageTextBox
      // 
      this.MessageTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.MessageTextBox.Location = new System.Drawing.Point(6, 45);
      this.MessageTextBox.MaxLength = 1024;
      this.MessageTextBox.Multiline = true;
      this.MessageTextBox.Name = "MessageTextBox";
      this.MessageTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.MessageTextBox.Size = new System.Drawing.Size(347, 190);
      this.MessageTextBox.TabIndex = 1;
      // 
      // _captionTopLabel
      // 
      this._captionTopLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._captionTopLabel.Location = new System.Drawing.Point(6, 16);
      this._captionTopLabel.Name = "_captionTopLabel";
      this._captionTopLabel.Size = new System.Drawing.Size(347, 26);
      this._captionTopLabel.TabIndex = 0;
      this._captionTopLabel.Text = "Please help improve {1} by telling us what you were doing when the error occured.";
      // 
      // _errorDetailsTextBox
      // 
      this._errorDetailsTextBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._errorDetailsTextBox.Location = new System.Drawing.Point(114, 267);
      this._errorDetailsTextBox.Name = "_errorDetailsTextBox";
      this._errorDetailsTextBox.Size = new System.Drawing.Size(239, 20);
      this._errorDetailsTextBox.TabIndex = 5;
      // 
      // _toEmailLabel
      // 
      this._toEmailLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this._toEmailLabel.AutoSize = true;
      this._toEmailLabel.Location = new System.Drawing.Point(3, 270);
      this._toEmailLabel.Name = "_toEmailLabel";
      this._toEmailLabel.Size = new System.Drawing.Size(102, 13);
      this._toEmailLabel.TabIndex = 4;
      this._toEmailLabel.Text = "Error &Identifier:";
      // 
      // _toEmailTextBox
      // 
      this._toEmailTextBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._toEmailTextBox.Location = new System.Drawing.Point(114, 241);
      this._toEmailTextBox.Name = "_toEmailTextBox";
      this._toEmailTextBox.Size = new System.Drawing.Size(239, 20);
      this._toEmailTextBox.TabIndex = 3;
      // 
      // _detailsLabel
      // 
      this._detailsLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this._detailsLabel.AutoSize = true;
      this._detailsLabel.Location = new System.Drawing.Point(6, 244);
      this._detailsLabel.Name = "_detailsLabel";
      this._detailsLabel.Size = new System.Drawing.Size(61, 13);
      this._detailsLabel.TabIndex = 2;
      this._detailsLabel.Text = "To E&mail Alias:";
      // 
      // _optionsGroupBox
      // 
      this._optionsGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._optionsGroupBox.Controls.Add(this._useWebLinkButton);
      this._optionsGroupBox.Controls.Add(this._emailRadioButton);
      this._optionsGroupBox.Controls.Add(this._fromEmailLabel);
      this._optionsGroupBox.Controls.Add(this._includeRadioButton);
      this._optionsGroupBox.Location = new System.Drawing.Point(12, 12);
      this._optionsGroupBox.Name = "_optionsGroupBox";
      this._optionsGroupBox.Size = new System.Drawing.Size(359, 118);
      this._optionsGroupBox.TabIndex = 0;
      this._optionsGroupBox.TabStop = false;
      this._optionsGroupBox.Text = "O&ptions";
      // 
      // _useWebLinkButton
      // 
      this._useWebLinkButton.AutoSize = true;
      this._useWebLinkButton.Location = new System.Drawing.Point(22, 84);
      this._useWebLinkButton.Name = "_useWebLinkButton";
      this._useWebLinkButton.Size = new System.Drawing.Size(303, 13);
      this._useWebLinkButton.TabIndex = 3;
      this._useWebLinkButton.Text = "I have already submitted this error to the websit&e, take me there.";
      // 
      // _emailRadioButton
      // 
      this._emailRadioButton.AutoSize = true;
      this._emailRadioButton.Location = new System.Drawing.Point(6, 64);
      this._emailRadioButton.Name = "_emailRadioButton";
      this._emailRadioButton.Size = new System.Drawing.Size(60, 17);
      this._emailRadioButton.TabIndex = 2;
      this._emailRadioButton.Text = "&Send an email only";
      this._emailRadioButton.UseVisualStyleBackColor = true;
      // 
      // _includeRadioButton
      // 
      this._includeRadioButton.AutoSize = true;
      this._includeRadioButton.Checked = true;
      this._includeRadioButton.Location = new System.Drawing.Point(6, 19);
      this._includeRadioButton.Name = "_includeRadioButton";
      this._includeRadioButton.Size = new System.Drawing.Size(72, 17);
      this._includeRadioButton.TabIndex = 0;
      this._includeRadioButton.TabStop = true;
      this._includeRadioButton.Text = "&Include this Error and all open Errors in report.";
      this._includeRadioButton.UseVisualStyleBackColor = true;
      // 
      // _fromEmailLabel
      // 
      this._fromEmailLabel.AutoSize = true;
      this._fromEmailLabel.Location = new System.Drawing.Point(22, 39);
      this._fromEmailLabel.Name = "_fromEmailLabel";
      this._fromEmailLabel.Size = new System.Drawing.Size(231, 13);
      this._fromEmailLabel.TabIndex = 1;
      this._fromEmailLabel.Text = "&Email yourself a copy? To send a copy, please enter your email address here.";
      // 
      // ErrorHandlerForm
      // 
      this.AcceptButton = this._okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._cancelButton;
      this.ClientSize = new System.Drawing.Size(464, 441);
      this.Controls.Add(this._cancelButton);
      this.Controls.Add(this._okButton);
      this.Controls.Add(this._messageGroupBox);
      this.Controls.Add(this._optionsGroupBox);
      this.Name = "ErrorHandlerForm";
      this.Text = "Unhandled Error";
      this._messageGroupBox.ResumeLayout(false);
      this._messageGroupBox.PerformLayout();
      this._optionsGroupBox.ResumeLayout(false);
      this._optionsGroupBox.PerformLayout();
      this.ResumeLayout(false);

    }
    private Label _useWebLinkButton;
  }
}
