namespace Cyotek.ApplicationServices.Windows.Forms.UiSettings.Editors
{
  partial class DocumentShellModeEditor
  {
    #region Private Member Declarations

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.RadioButton useCurrentRadioButton;

    private System.Windows.Forms.RadioButton customShellRadioButton;

    private System.Windows.Forms.TextBox commandTextBox;

    private System.Windows.Forms.Button browseButton;

    private Cyotek.Windows.Forms.MenuButton variablesMenuButton;

    private System.Windows.Forms.Label shellLabel;

    #endregion Private Member Declarations

    #region Protected Overrides

    /// <summary>
    /// Cleans up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion Protected Overrides

    #region Private Methods

    /// <summary>
    /// Required method for Designer support - do not modify the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      useCurrentRadioButton = new System.Windows.Forms.RadioButton();
      customShellRadioButton = new System.Windows.Forms.RadioButton();
      commandTextBox = new System.Windows.Forms.TextBox();
      browseButton = new System.Windows.Forms.Button();
      variablesMenuButton = new Cyotek.Windows.Forms.MenuButton();
      shellLabel = new System.Windows.Forms.Label();
      SuspendLayout();
      //
      // useCurrentRadioButton
      //
      useCurrentRadioButton.AutoSize = true;
      useCurrentRadioButton.Location = new System.Drawing.Point(0, 16);
      useCurrentRadioButton.Name = "useCurrentRadioButton";
      useCurrentRadioButton.Size = new System.Drawing.Size(139, 17);
      useCurrentRadioButton.TabIndex = 0;
      useCurrentRadioButton.TabStop = true;
      useCurrentRadioButton.Text = "Use default";
      useCurrentRadioButton.UseVisualStyleBackColor = true;
      useCurrentRadioButton.CheckedChanged += RadioButton_CheckedChanged;
      //
      // customShellRadioButton
      //
      customShellRadioButton.AutoSize = true;
      customShellRadioButton.Location = new System.Drawing.Point(0, 39);
      customShellRadioButton.Name = "customShellRadioButton";
      customShellRadioButton.Size = new System.Drawing.Size(113, 17);
      customShellRadioButton.TabIndex = 1;
      customShellRadioButton.TabStop = true;
      customShellRadioButton.Text = "Custom command:";
      customShellRadioButton.UseVisualStyleBackColor = true;
      customShellRadioButton.CheckedChanged += RadioButton_CheckedChanged;
      //
      // commandTextBox
      //
      this.commandTextBox.Anchor =  System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.commandTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.commandTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
      this.commandTextBox.Location = new System.Drawing.Point(20, 62);
      this.commandTextBox.Name = "commandTextBox";
      this.commandTextBox.Size = new System.Drawing.Size(178, 20);
      this.commandTextBox.TabIndex = 2;
      this.commandTextBox.TextChanged += new System.EventHandler(this.CommandTextBox_TextChanged);
      //
      // browseButton
      //
      this.browseButton.Anchor =  System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.browseButton.Location = new System.Drawing.Point(204, 60);
      this.browseButton.Name = "browseButton";
      this.browseButton.Size = new System.Drawing.Size(75, 23);
      this.browseButton.TabIndex = 3;
      this.browseButton.Text = "Browse";
      this.browseButton.UseVisualStyleBackColor = true;
      this.browseButton.Click += new System.EventHandler(this.BrowseButton_Click);
      //
      // variablesMenuButton
      //
      this.variablesMenuButton.Anchor =  System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.variablesMenuButton.Location = new System.Drawing.Point(285, 60);
      this.variablesMenuButton.Name = "variablesMenuButton";
      this.variablesMenuButton.Size = new System.Drawing.Size(23, 23);
      this.variablesMenuButton.TabIndex = 4;
      this.variablesMenuButton.UseVisualStyleBackColor = true;
      this.variablesMenuButton.Opening += VariablesMenuButton_Opening;
      this.variablesMenuButton.MenuClick += new System.EventHandler<Cyotek.Windows.Forms.MenuButtonEventArgs>(this.VariablesMenuButton_MenuClick);
      //
      // shellLabel
      //
      this.shellLabel.AutoSize = true;
      this.shellLabel.Location = new System.Drawing.Point(-3, 0);
      this.shellLabel.Name = "shellLabel";
      this.shellLabel.Size = new System.Drawing.Size(41, 13);
      this.shellLabel.TabIndex = 5;
      this.shellLabel.Text = "label1";
      //
      // DocumentShellModeEditor
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.shellLabel);
      this.Controls.Add(this.variablesMenuButton);
      this.Controls.Add(this.browseButton);
      this.Controls.Add(this.commandTextBox);
      this.Controls.Add(this.customShellRadioButton);
      this.Controls.Add(this.useCurrentRadioButton);
      this.Name = "DocumentShellModeEditor";
      this.Size = new System.Drawing.Size(308, 109);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Private Methods
  }
}
