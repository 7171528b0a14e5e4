/*
 * User control for editing a project's CSS options: class prefix and suffix, overwrite mode, and a
 * live preview of a generated class name. OnReloadRequested copies the options into the controls,
 * and the change handlers write edits straight back to Project.CssOptions, skipped while
 * IsUpdating is set. The Options link opens a dialog on the same options object and reloads the
 * controls when it succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Views
{
  public class CssPropertiesView : SpriterViewInterfaceBase
  {
    #region  Constructors

    public CssPropertiesView()
    {
      this.InitializeComponent();
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Does nothing when no project is loaded. Assigning the text boxes raises their TextChanged
    /// handlers, which write back unless IsUpdating is set.
    /// </summary>
    protected override void OnReloadRequested()
    {
      if(Project != null)
      {
        CssOptions options;

        options = this.Project.CssOptions;
        this._textPrefix.Text = options.ClassPrefix;
        this._textSuffix.Text = options.ClassSuffix;
        // Radio to mode mapping is Skip to Append, Replace to Replace, Prompt to Overwrite,
        // reversed in radioButton_CheckedChanged.
        this._radioOverwriteSkip.Checked = options.OverwriteMode == OverwriteMode.Append;
        this._radioOverwriteReplace.Checked = options.OverwriteMode == OverwriteMode.Replace;
        this._radioOverwritePrompt.Checked = options.OverwriteMode == OverwriteMode.Overwrite;
        this.UpdateLabels();
      }
    }

    /// <summary>
    /// Previews the naming by asking the project for the class name of a throwaway image named
    /// sprite.png.
    /// </summary>
    private void UpdateLabels()
    {
      if(this.Project != null)
      {
        SpriteImage image;

        image = new SpriteImage("sprite.png");
        this._labelSample.Text = this.Project.GetClassName(image, true);
      }
    }

    #endregion

    #region Event Handlers

    private void _labelConfigurationDetails_LinkClicked(object sender, EventArgs e)
    {
      // After a successful Run the controls are reloaded so they show whatever the dialog changed.
      using(CssPropertiesDialog dialog = new CssPropertiesDialog(this.Project.CssOptions))
      {
        if(dialog.Run())
        {
          this.OnReloadRequested();
        }
      }
    }

    private void _textPrefix_TextChanged(object sender, EventArgs e)
    {
      if(!this.IsUpdating)
      {
        this.Project.CssOptions.ClassPrefix = this._textPrefix.Text;
        this.UpdateLabels();
      }
    }

    private void _textSuffix_TextChanged(object sender, EventArgs e)
    {
      if(!this.IsUpdating)
      {
        this.Project.CssOptions.ClassSuffix = this._textSuffix.Text;
        this.UpdateLabels();
      }
    }

    /// <summary>
    /// Clicking a description label checks its radio, which raises CheckedChanged and so stores the
    /// mode.
    /// </summary>
    private void EnableReplaceRadioButton(object sender, EventArgs e)
    {
      this._radioOverwriteReplace.Checked = true;
    }

    private void EnablePromptRadioButton(object sender, EventArgs e)
    {
      this._radioOverwritePrompt.Checked = true;
    }

    /// <summary>
    /// Runs for the button being unchecked as well as the one being checked, so it reads which
    /// button is now checked instead of using the sender.
    /// </summary>
    private void radioButton_CheckedChanged(object sender, EventArgs e)
    {
      if(!this.IsUpdating)
      {
        if(this._radioOverwriteSkip.Checked)
        {
          this.Project.CssOptions.OverwriteMode = OverwriteMode.Append;
        }
        else if(this._radioOverwriteReplace.Checked)
        {
          this.Project.CssOptions.OverwriteMode = OverwriteMode.Replace;
        }
        else if(this._radioOverwritePrompt.Checked)
        {
          this.Project.CssOptions.OverwriteMode = OverwriteMode.Overwrite;
        }
      }
    }

    private void SkipRadioButton_Click(object sender, EventArgs e)
    {
      this._radioOverwriteSkip.Checked = true;
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      if(disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._groupOverwrite = new Cyotek.Windows.Forms.GroupBox();
      this._flowOverwrite = new System.Windows.Forms.FlowLayoutPanel();
      this._labelOverwrite = new System.Windows.Forms.Label();
      this._radioOverwriteSkip = new System.Windows.Forms.RadioButton();
      this._labelOverwriteSkip = new System.Windows.Forms.Label();
      this._radioOverwriteReplace = new System.Windows.Forms.RadioButton();
      this._labelOverwriteReplace = new System.Windows.Forms.Label();
      this._radioOverwritePrompt = new System.Windows.Forms.RadioButton();
      this._labelOverwritePrompt = new System.Windows.Forms.Label();
      this._groupSample = new Cyotek.Windows.Forms.GroupBox();
      this._labelSample = new System.Windows.Forms.Label();
      this._groupCss = new Cyotek.Windows.Forms.GroupBox();
      this._tableClassName = new System.Windows.Forms.TableLayoutPanel();
      this._linkConfigurationDetails = new Cyotek.Windows.Forms.LinkLabel();
      this._textSuffix = new System.Windows.Forms.TextBox();
      this._textPrefix = new System.Windows.Forms.TextBox();
      this._labelPrefix = new System.Windows.Forms.Label();
      this._labelSuffix = new System.Windows.Forms.Label();
      this._groupOverwrite.SuspendLayout();
      this._flowOverwrite.SuspendLayout();
      this._groupSample.SuspendLayout();
      this._groupCss.SuspendLayout();
      this._tableClassName.SuspendLayout();
      this.SuspendLayout();
      // 
      // _groupOverwrite
      // 
      this._groupOverwrite.Controls.Add(this._flowOverwrite);
      this._groupOverwrite.Dock = System.Windows.Forms.DockStyle.Top;
      this._groupOverwrite.Location = new System.Drawing.Point(0, 150);
      this._groupOverwrite.Name = "_groupOverwrite";
      this._groupOverwrite.Size = new System.Drawing.Size(372, 287);
      this._groupOverwrite.TabIndex = 2;
      this._groupOverwrite.TabStop = false;
      this._groupOverwrite.Text = "Overwrite mode";
      // 
      // _flowOverwrite
      // 
      this._flowOverwrite.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._flowOverwrite.Controls.Add(this._labelOverwrite);
      this._flowOverwrite.Controls.Add(this._radioOverwriteSkip);
      this._flowOverwrite.Controls.Add(this._labelOverwriteSkip);
      this._flowOverwrite.Controls.Add(this._radioOverwriteReplace);
      this._flowOverwrite.Controls.Add(this._labelOverwriteReplace);
      this._flowOverwrite.Controls.Add(this._radioOverwritePrompt);
      this._flowOverwrite.Controls.Add(this._labelOverwritePrompt);
      this._flowOverwrite.Location = new System.Drawing.Point(3, 19);
      this._flowOverwrite.Name = "_flowOverwrite";
      this._flowOverwrite.Size = new System.Drawing.Size(363, 262);
      this._flowOverwrite.TabIndex = 0;
      // 
      // _labelOverwrite
      // 
      this._labelOverwrite.AutoSize = true;
      this._flowOverwrite.SetFlowBreak(this._labelOverwrite, true);
      this._labelOverwrite.Location = new System.Drawing.Point(3, 0);
      this._labelOverwrite.Name = "_labelOverwrite";
      this._labelOverwrite.Size = new System.Drawing.Size(280, 13);
      this._labelOverwrite.TabIndex = 0;
      this._labelOverwrite.Text = "How should existing CSS classes be handled during an export?";
      // 
      // _radioOverwriteSkip
      // 
      this._radioOverwriteSkip.AutoSize = true;
      this._flowOverwrite.SetFlowBreak(this._radioOverwriteSkip, true);
      this._radioOverwriteSkip.Location = new System.Drawing.Point(3, 22);
      this._radioOverwriteSkip.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
      this._radioOverwriteSkip.Name = "_radioOverwriteSkip";
      this._radioOverwriteSkip.Size = new System.Drawing.Size(104, 17);
      this._radioOverwriteSkip.TabIndex = 1;
      this._radioOverwriteSkip.TabStop = true;
      this._radioOverwriteSkip.Text = "Skip existing files";
      this._radioOverwriteSkip.UseVisualStyleBackColor = true;
      this._radioOverwriteSkip.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
      // 
      // _labelOverwriteSkip
      // 
      this._labelOverwriteSkip.AutoSize = true;
      this._flowOverwrite.SetFlowBreak(this._labelOverwriteSkip, true);
      this._labelOverwriteSkip.Location = new System.Drawing.Point(20, 39);
      this._labelOverwriteSkip.Margin = new System.Windows.Forms.Padding(20, 0, 3, 0);
      this._labelOverwriteSkip.Name = "_labelOverwriteSkip";
      this._labelOverwriteSkip.Size = new System.Drawing.Size(274, 13);
      this._labelOverwriteSkip.TabIndex = 2;
      this._labelOverwriteSkip.Text = "Any existing CSS classes will **not** be updated with new";
      this._labelOverwriteSkip.Click += new System.EventHandler(this.SkipRadioButton_Click);
      // 
      // _radioOverwriteReplace
      // 
      this._radioOverwriteReplace.AutoSize = true;
      this._flowOverwrite.SetFlowBreak(this._radioOverwriteReplace, true);
      this._radioOverwriteReplace.Location = new System.Drawing.Point(3, 61);
      this._radioOverwriteReplace.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
      this._radioOverwriteReplace.Name = "_radioOverwriteReplace";
      this._radioOverwriteReplace.Size = new System.Drawing.Size(65, 17);
      this._radioOverwriteReplace.TabIndex = 3;
      this._radioOverwriteReplace.TabStop = true;
      this._radioOverwriteReplace.Text = "Replace";
      this._radioOverwriteReplace.UseVisualStyleBackColor = true;
      this._radioOverwriteReplace.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
      // 
      // _labelOverwriteReplace
      // 
      this._labelOverwriteReplace.AutoSize = true;
      this._flowOverwrite.SetFlowBreak(this._labelOverwriteReplace, true);
      this._labelOverwriteReplace.Location = new System.Drawing.Point(20, 78);
      this._labelOverwriteReplace.Margin = new System.Windows.Forms.Padding(20, 0, 3, 0);
      this._labelOverwriteReplace.Name = "_labelOverwriteReplace";
      this._labelOverwriteReplace.Size = new System.Drawing.Size(340, 26);
      this._labelOverwriteReplace.TabIndex = 4;
      this._labelOverwriteReplace.Text = "Any existing CSS class will be automatically replaced with a new one. It is stron" +
    "gly recommended **not** to use this option";
      this._labelOverwriteReplace.Click += new System.EventHandler(this.EnableReplaceRadioButton);
      // 
      // _radioOverwritePrompt
      // 
      this._radioOverwritePrompt.AutoSize = true;
      this._flowOverwrite.SetFlowBreak(this._radioOverwritePrompt, true);
      this._radioOverwritePrompt.Location = new System.Drawing.Point(3, 113);
      this._radioOverwritePrompt.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
      this._radioOverwritePrompt.Name = "_radioOverwritePrompt";
      this._radioOverwritePrompt.Size = new System.Drawing.Size(62, 17);
      this._radioOverwritePrompt.TabIndex = 5;
      this._radioOverwritePrompt.TabStop = true;
      this._radioOverwritePrompt.Text = "Prompt";
      this._radioOverwritePrompt.UseVisualStyleBackColor = true;
      this._radioOverwritePrompt.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
      // 
      // _labelOverwritePrompt
      // 
      this._labelOverwritePrompt.AutoSize = true;
      this._labelOverwritePrompt.Location = new System.Drawing.Point(20, 130);
      this._labelOverwritePrompt.Margin = new System.Windows.Forms.Padding(20, 0, 3, 0);
      this._labelOverwritePrompt.Name = "_labelOverwritePrompt";
      this._labelOverwritePrompt.Size = new System.Drawing.Size(338, 26);
      this._labelOverwritePrompt.TabIndex = 6;
      this._labelOverwritePrompt.Text = "You will be prompted whether to replace any existing CSS classes with a new one " +
    "during an export";
      this._labelOverwritePrompt.Click += new System.EventHandler(this.EnablePromptRadioButton);
      // 
      // _groupSample
      // 
      this._groupSample.Controls.Add(this._labelSample);
      this._groupSample.Dock = System.Windows.Forms.DockStyle.Top;
      this._groupSample.Location = new System.Drawing.Point(0, 99);
      this._groupSample.Name = "_groupSample";
      this._groupSample.Size = new System.Drawing.Size(372, 51);
      this._groupSample.TabIndex = 1;
      this._groupSample.TabStop = false;
      this._groupSample.Text = "Generated example";
      // 
      // _labelSample
      // 
      this._labelSample.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._labelSample.AutoEllipsis = true;
      this._labelSample.Location = new System.Drawing.Point(6, 16);
      this._labelSample.Name = "_labelSample";
      this._labelSample.Size = new System.Drawing.Size(360, 32);
      this._labelSample.TabIndex = 0;
      this._labelSample.Text = ".class";
      this._labelSample.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // _groupCss
      // 
      this._groupCss.Controls.Add(this._tableClassName);
      this._groupCss.Dock = System.Windows.Forms.DockStyle.Top;
      this._groupCss.Location = new System.Drawing.Point(0, 0);
      this._groupCss.Name = "_groupCss";
      this._groupCss.Size = new System.Drawing.Size(372, 99);
      this._groupCss.TabIndex = 0;
      this._groupCss.TabStop = false;
      this._groupCss.Text = "CSS generation";
      // 
      // _tableClassName
      // 
      this._tableClassName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._tableClassName.ColumnCount = 3;
      this._tableClassName.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
      this._tableClassName.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
      this._tableClassName.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
      this._tableClassName.Controls.Add(this._linkConfigurationDetails, 2, 3);
      this._tableClassName.Controls.Add(this._textSuffix, 2, 1);
      this._tableClassName.Controls.Add(this._textPrefix, 0, 1);
      this._tableClassName.Controls.Add(this._labelPrefix, 0, 0);
      this._tableClassName.Controls.Add(this._labelSuffix, 2, 0);
      this._tableClassName.Location = new System.Drawing.Point(3, 19);
      this._tableClassName.Name = "_tableClassName";
      this._tableClassName.RowCount = 4;
      this._tableClassName.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableClassName.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableClassName.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));
      this._tableClassName.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableClassName.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this._tableClassName.Size = new System.Drawing.Size(366, 74);
      this._tableClassName.TabIndex = 0;
      // 
      // _linkConfigurationDetails
      // 
      this._linkConfigurationDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._linkConfigurationDetails.HoverColor = System.Drawing.Color.Empty;
      this._linkConfigurationDetails.Location = new System.Drawing.Point(299, 54);
      this._linkConfigurationDetails.Name = "_linkConfigurationDetails";
      this._linkConfigurationDetails.RegularColor = System.Drawing.Color.Empty;
      this._linkConfigurationDetails.Size = new System.Drawing.Size(64, 14);
      this._linkConfigurationDetails.TabIndex = 4;
      this._linkConfigurationDetails.Text = "Options...";
      this._linkConfigurationDetails.Click += new System.EventHandler(this._labelConfigurationDetails_LinkClicked);
      // 
      // _textSuffix
      // 
      this._textSuffix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._textSuffix.Location = new System.Drawing.Point(203, 16);
      this._textSuffix.Name = "_textSuffix";
      this._textSuffix.Size = new System.Drawing.Size(160, 20);
      this._textSuffix.TabIndex = 3;
      this._textSuffix.TextChanged += new System.EventHandler(this._textSuffix_TextChanged);
      // 
      // _textPrefix
      // 
      this._textPrefix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._textPrefix.Location = new System.Drawing.Point(3, 16);
      this._textPrefix.Name = "_textPrefix";
      this._textPrefix.Size = new System.Drawing.Size(158, 20);
      this._textPrefix.TabIndex = 1;
      this._textPrefix.TextChanged += new System.EventHandler(this._textPrefix_TextChanged);
      // 
      // _labelPrefix
      // 
      this._labelPrefix.AutoSize = true;
      this._labelPrefix.Location = new System.Drawing.Point(0, 0);
      this._labelPrefix.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this._labelPrefix.Name = "_labelPrefix";
      this._labelPrefix.Size = new System.Drawing.Size(63, 13);
      this._labelPrefix.TabIndex = 0;
      this._labelPrefix.Text = "Class Prefix";
      // 
      // _labelSuffix
      // 
      this._labelSuffix.AutoSize = true;
      this._labelSuffix.Location = new System.Drawing.Point(200, 0);
      this._labelSuffix.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this._labelSuffix.Name = "_labelSuffix";
      this._labelSuffix.Size = new System.Drawing.Size(62, 13);
      this._labelSuffix.TabIndex = 2;
      this._labelSuffix.Text = "Class Suffix";
      // 
      // CssPropertiesView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._groupOverwrite);
      this.Controls.Add(this._groupSample);
      this.Controls.Add(this._groupCss);
      this.Name = "CssPropertiesView";
      this.Size = new System.Drawing.Size(372, 582);
      this._groupOverwrite.ResumeLayout(false);
      this._flowOverwrite.ResumeLayout(false);
      this._flowOverwrite.PerformLayout();
      this._groupSample.ResumeLayout(false);
      this._groupCss.ResumeLayout(false);
      this._tableClassName.ResumeLayout(false);
      this._tableClassName.PerformLayout();
      this.ResumeLayout(false);

    }

    #region Fields

    private System.ComponentModel.IContainer components;

    private Cyotek.Windows.Forms.GroupBox _groupCss;

    private TextBox _textPrefix;

    private Label _labelPrefix;

    private TextBox _textSuffix;

    private Label _labelSuffix;

    private Cyotek.Windows.Forms.GroupBox _groupSample;

    private Label _labelSample;

    private Cyotek.Windows.Forms.GroupBox _groupOverwrite;

    private FlowLayoutPanel _flowOverwrite;

    private Label _labelOverwrite;

    private RadioButton _radioOverwriteSkip;

    private Label _labelOverwriteSkip;

    private RadioButton _radioOverwriteReplace;

    private Label _labelOverwriteReplace;

    private RadioButton _radioOverwritePrompt;

    private Label _labelOverwritePrompt;

    private TableLayoutPanel _tableClassName;

    private Cyotek.Windows.Forms.LinkLabel _linkConfigurationDetails;

    #endregion
  }
}
