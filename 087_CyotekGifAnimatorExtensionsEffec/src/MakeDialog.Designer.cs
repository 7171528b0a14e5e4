using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.GifAnimator.Extensions.EffectBuilder
{
  internal partial class MakeDialog
  {
    #region Fields

    private IContainer components;
    private GroupBox menuSettingsGroupBox;
    private TextBox menuTextTextBox;
    private Label label3;
    private ComboBox subCategoryComboBox;
    private Label label2;
    private ComboBox categoryComboBox;
    private Label label1;
    private GroupBox supportGroupBox;
    private TextBox urlTextBox;
    private Label label6;
    private TextBox versionTextBox;
    private Label label5;
    private TextBox authorTextBox;
    private Label label4;
    private Button buildButton;
    private Button cancelButton;
    private GroupBox outputGroupBox;
    private Button browseButton;
    private TextBox outputTextBox;
    private Label label9;
    private LinkLabel advancedOptionsLinkLabel;

    #endregion

    #region  Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.buildButton = new Button();
      this.cancelButton = new Button();
      this.outputGroupBox = new GroupBox();
      this.browseButton = new Button();
      this.outputTextBox = new TextBox();
      this.label9 = new Label();
      this.supportGroupBox = new GroupBox();
      this.urlTextBox = new TextBox();
      this.label6 = new Label();
      this.versionTextBox = new TextBox();
      this.label5 = new Label();
      this.authorTextBox = new TextBox();
      this.label4 = new Label();
      this.menuSettingsGroupBox = new GroupBox();
      this.menuTextTextBox = new TextBox();
      this.label3 = new Label();
      this.subCategoryComboBox = new ComboBox();
      this.label2 = new Label();
      this.categoryComboBox = new ComboBox();
      this.label1 = new Label();
      this.advancedOptionsLinkLabel = new LinkLabel();
      this.outputGroupBox.SuspendLayout();
      this.supportGroupBox.SuspendLayout();
      this.menuSettingsGroupBox.SuspendLayout();
      this.SuspendLayout();

      this.buildButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.buildButton.Location = new System.Drawing.Point(160, 311);
      this.buildButton.Name = "buildButton";
      this.buildButton.Size = new System.Drawing.Size(75, 23);
      this.buildButton.TabIndex = 4;
      this.buildButton.Text = "Build";
      this.buildButton.UseVisualStyleBackColor = true;
      this.buildButton.Click += new EventHandler(this.buildButton_Click);

      this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.cancelButton.DialogResult = DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(241, 311);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 5;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      this.cancelButton.Click += new EventHandler(this.cancelButton_Click);

      this.outputGroupBox.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.outputGroupBox.Controls.Add(this.browseButton);
      this.outputGroupBox.Controls.Add(this.outputTextBox);
      this.outputGroupBox.Controls.Add(this.label9);
      this.outputGroupBox.Location = new System.Drawing.Point(12, 230);
      this.outputGroupBox.Name = "outputGroupBox";
      this.outputGroupBox.Size = new System.Drawing.Size(304, 68);
      this.outputGroupBox.TabIndex = 2;
      this.outputGroupBox.TabStop = false;
      this.outputGroupBox.Text = "Output Settings";

      this.browseButton.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
      this.browseButton.Location = new System.Drawing.Point(226, 36);
      this.browseButton.Name = "browseButton";
      this.browseButton.Size = new System.Drawing.Size(75, 23);
      this.browseButton.TabIndex = 2;
      this.browseButton.Text = "&Browse...";
      this.browseButton.UseVisualStyleBackColor = true;
      this.browseButton.Click += new EventHandler(this.browseButton_Click);

      this.outputTextBox.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.outputTextBox.AutoCompleteMode = AutoCompleteMode.Suggest;
      this.outputTextBox.AutoCompleteSource = AutoCompleteSource.FileSystem;
      this.outputTextBox.Location = new System.Drawing.Point(6, 38);
      this.outputTextBox.Name = "outputTextBox";
      this.outputTextBox.Size = new System.Drawing.Size(214, 20);
      this.outputTextBox.TabIndex = 1;

      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(3, 22);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(75, 13);
      this.label9.TabIndex = 0;
      this.label9.Text = "DLL &Filename:";

      this.supportGroupBox.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.supportGroupBox.Controls.Add(this.urlTextBox);
      this.supportGroupBox.Controls.Add(this.label6);
      this.supportGroupBox.Controls.Add(this.versionTextBox);
      this.supportGroupBox.Controls.Add(this.label5);
      this.supportGroupBox.Controls.Add(this.authorTextBox);
      this.supportGroupBox.Controls.Add(this.label4);
      this.supportGroupBox.Location = new System.Drawing.Point(12, 123);
      this.supportGroupBox.Name = "supportGroupBox";
      this.supportGroupBox.Size = new System.Drawing.Size(304, 101);
      this.supportGroupBox.TabIndex = 1;
      this.supportGroupBox.TabStop = false;
      this.supportGroupBox.Text = "Support Information";

      this.urlTextBox.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.urlTextBox.AutoCompleteMode = AutoCompleteMode.Suggest;
      this.urlTextBox.AutoCompleteSource = AutoCompleteSource.AllUrl;
      this.urlTextBox.Location = new System.Drawing.Point(79, 71);
      this.urlTextBox.Name = "urlTextBox";
      this.urlTextBox.Size = new System.Drawing.Size(219, 20);
      this.urlTextBox.TabIndex = 5;

      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(3, 74);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(32, 13);
      this.label6.TabIndex = 4;
      this.label6.Text = "&URL:";

      this.versionTextBox.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.versionTextBox.Location = new System.Drawing.Point(79, 45);
      this.versionTextBox.Name = "versionTextBox";
      this.versionTextBox.Size = new System.Drawing.Size(219, 20);
      this.versionTextBox.TabIndex = 3;

      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(3, 48);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(45, 13);
      this.label5.TabIndex = 2;
      this.label5.Text = "&Version:";

      this.authorTextBox.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.authorTextBox.Location = new System.Drawing.Point(79, 19);
      this.authorTextBox.Name = "authorTextBox";
      this.authorTextBox.Size = new System.Drawing.Size(219, 20);
      this.authorTextBox.TabIndex = 1;

      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(3, 22);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(41, 13);
      this.label4.TabIndex = 0;
      this.label4.Text = "&Author:";

      this.menuSettingsGroupBox.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.menuSettingsGroupBox.Controls.Add(this.menuTextTextBox);
      this.menuSettingsGroupBox.Controls.Add(this.label3);
      this.menuSettingsGroupBox.Controls.Add(this.subCategoryComboBox);
      this.menuSettingsGroupBox.Controls.Add(this.label2);
      this.menuSettingsGroupBox.Controls.Add(this.categoryComboBox);
      this.menuSettingsGroupBox.Controls.Add(this.label1);
      this.menuSettingsGroupBox.Location = new System.Drawing.Point(12, 12);
      this.menuSettingsGroupBox.Name = "menuSettingsGroupBox";
      this.menuSettingsGroupBox.Size = new System.Drawing.Size(304, 105);
      this.menuSettingsGroupBox.TabIndex = 0;
      this.menuSettingsGroupBox.TabStop = false;
      this.menuSettingsGroupBox.Text = "Menu Settings";

      this.menuTextTextBox.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.menuTextTextBox.Location = new System.Drawing.Point(79, 73);
      this.menuTextTextBox.Name = "menuTextTextBox";
      this.menuTextTextBox.Size = new System.Drawing.Size(219, 20);
      this.menuTextTextBox.TabIndex = 5;

      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(3, 76);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(61, 13);
      this.label3.TabIndex = 4;
      this.label3.Text = "Menu &Text:";

      this.subCategoryComboBox.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.subCategoryComboBox.FormattingEnabled = true;
      this.subCategoryComboBox.Location = new System.Drawing.Point(79, 46);
      this.subCategoryComboBox.Name = "subCategoryComboBox";
      this.subCategoryComboBox.Size = new System.Drawing.Size(219, 21);
      this.subCategoryComboBox.TabIndex = 3;

      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(3, 49);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(70, 13);
      this.label2.TabIndex = 2;
      this.label2.Text = "&Subcategory:";

      this.categoryComboBox.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.categoryComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      this.categoryComboBox.FormattingEnabled = true;
      this.categoryComboBox.Location = new System.Drawing.Point(79, 19);
      this.categoryComboBox.Name = "categoryComboBox";
      this.categoryComboBox.Size = new System.Drawing.Size(219, 21);
      this.categoryComboBox.TabIndex = 1;

      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(3, 22);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(52, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "&Category:";

      this.advancedOptionsLinkLabel.AutoSize = true;
      this.advancedOptionsLinkLabel.Location = new System.Drawing.Point(12, 316);
      this.advancedOptionsLinkLabel.Name = "advancedOptionsLinkLabel";
      this.advancedOptionsLinkLabel.Size = new System.Drawing.Size(95, 13);
      this.advancedOptionsLinkLabel.TabIndex = 3;
      this.advancedOptionsLinkLabel.TabStop = true;
      this.advancedOptionsLinkLabel.Text = "Advanced Options";
      this.advancedOptionsLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.advancedOptionsLinkLabel_LinkClicked);

      this.AcceptButton = this.buildButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(328, 346);
      this.Controls.Add(this.advancedOptionsLinkLabel);
      this.Controls.Add(this.outputGroupBox);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.buildButton);
      this.Controls.Add(this.supportGroupBox);
      this.Controls.Add(this.menuSettingsGroupBox);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "MakeDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Make DLL";
      this.outputGroupBox.ResumeLayout(false);
      this.outputGroupBox.PerformLayout();
      this.supportGroupBox.ResumeLayout(false);
      this.supportGroupBox.PerformLayout();
      this.menuSettingsGroupBox.ResumeLayout(false);
      this.menuSettingsGroupBox.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
