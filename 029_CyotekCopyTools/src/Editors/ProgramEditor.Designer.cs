namespace Cyotek.CopyTools.Editors
{
  partial class ProgramEditor
  {
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.fileNameLabel = new System.Windows.Forms.Label();
      this.fileNameTextBox = new System.Windows.Forms.TextBox();
      this.browseButton = new System.Windows.Forms.Button();
      this.suspendCheckBox = new System.Windows.Forms.CheckBox();
      this.parameterChooser = new Cyotek.CopyTools.Editors.ParametersMenuButton();
      this.hiddenCheckBox = new System.Windows.Forms.CheckBox();
      this.requireNoErrorsCheckBox = new System.Windows.Forms.CheckBox();
      this.logOutputCheckBox = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      //
      // label1
      //
      this.fileNameLabel.AutoSize = true;
      this.fileNameLabel.Location = new System.Drawing.Point(-3, 0);
      this.fileNameLabel.Name = "label1";
      this.fileNameLabel.Size = new System.Drawing.Size(52, 13);
      this.fileNameLabel.TabIndex = 0;
      this.fileNameLabel.Text = "&File name";
      //
      // fileName
      //
      this.fileNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.fileNameTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.fileNameTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
      this.fileNameTextBox.Location = new System.Drawing.Point(0, 16);
      this.fileNameTextBox.Name = "fileName";
      this.fileNameTextBox.Size = new System.Drawing.Size(252, 20);
      this.fileNameTextBox.TabIndex = 1;
      this.fileNameTextBox.TextChanged += new System.EventHandler(this.ValueChangedHandler);
      //
      // browseButton
      //
      this.browseButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.browseButton.Location = new System.Drawing.Point(258, 14);
      this.browseButton.Name = "browseButton";
      this.browseButton.Size = new System.Drawing.Size(75, 23);
      this.browseButton.TabIndex = 2;
      this.browseButton.Text = "...";
      this.browseButton.UseVisualStyleBackColor = true;
      this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
      //
      // suspendCheck
      //
      this.suspendCheckBox.AutoSize = true;
      this.suspendCheckBox.Location = new System.Drawing.Point(0, 42);
      this.suspendCheckBox.Name = "suspendCheck";
      this.suspendCheckBox.Size = new System.Drawing.Size(183, 17);
      this.suspendCheckBox.TabIndex = 4;
      this.suspendCheckBox.Text = "Suspend until process has exited";
      this.suspendCheckBox.UseVisualStyleBackColor = true;
      this.suspendCheckBox.Click += new System.EventHandler(this.ValueChangedHandler);
      this.suspendCheckBox.CheckedChanged += new System.EventHandler(this.ValueChangedHandler);
      this.suspendCheckBox.TextChanged += new System.EventHandler(this.ValueChangedHandler);
      //
      // parameterChooser
      //
      this.parameterChooser.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.parameterChooser.Location = new System.Drawing.Point(339, 14);
      this.parameterChooser.Name = "parameterChooser";
      this.parameterChooser.Size = new System.Drawing.Size(75, 23);
      this.parameterChooser.TabIndex = 3;
      this.parameterChooser.Text = "&Insert";
      this.parameterChooser.UseVisualStyleBackColor = true;
      this.parameterChooser.MenuClick += new System.EventHandler<Cyotek.Windows.Forms.MenuButtonEventArgs>(this.parameterChooser_MenuClick);
      //
      // hideWindowCheck
      //
      this.hiddenCheckBox.AutoSize = true;
      this.hiddenCheckBox.Location = new System.Drawing.Point(189, 42);
      this.hiddenCheckBox.Name = "hideWindowCheck";
      this.hiddenCheckBox.Size = new System.Drawing.Size(60, 17);
      this.hiddenCheckBox.TabIndex = 5;
      this.hiddenCheckBox.Text = "&Hidden";
      this.hiddenCheckBox.UseVisualStyleBackColor = true;
      this.hiddenCheckBox.CheckedChanged += new System.EventHandler(this.ValueChangedHandler);
      //
      // requireNoErrors
      //
      this.requireNoErrorsCheckBox.AutoSize = true;
      this.requireNoErrorsCheckBox.Location = new System.Drawing.Point(0, 91);
      this.requireNoErrorsCheckBox.Name = "requireNoErrors";
      this.requireNoErrorsCheckBox.Size = new System.Drawing.Size(257, 17);
      this.requireNoErrorsCheckBox.TabIndex = 7;
      this.requireNoErrorsCheckBox.Text = "Only run if no error&s occurred during file operation";
      this.requireNoErrorsCheckBox.UseVisualStyleBackColor = true;
      this.requireNoErrorsCheckBox.CheckedChanged += new System.EventHandler(this.ValueChangedHandler);
      //
      // logOutputCheck
      //
      this.logOutputCheckBox.AutoSize = true;
      this.logOutputCheckBox.Location = new System.Drawing.Point(0, 65);
      this.logOutputCheckBox.Name = "logOutputCheck";
      this.logOutputCheckBox.Size = new System.Drawing.Size(77, 17);
      this.logOutputCheckBox.TabIndex = 6;
      this.logOutputCheckBox.Text = "&Log Output";
      this.logOutputCheckBox.UseVisualStyleBackColor = true;
      this.logOutputCheckBox.CheckedChanged += new System.EventHandler(this.ValueChangedHandler);
      //
      // ProgramEditor
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.logOutputCheckBox);
      this.Controls.Add(this.requireNoErrorsCheckBox);
      this.Controls.Add(this.hiddenCheckBox);
      this.Controls.Add(this.parameterChooser);
      this.Controls.Add(this.suspendCheckBox);
      this.Controls.Add(this.browseButton);
      this.Controls.Add(this.fileNameTextBox);
      this.Controls.Add(this.fileNameLabel);
      this.Name = "ProgramEditor";
      this.Size = new System.Drawing.Size(414, 141);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    #region Instance Fields

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.Label fileNameLabel;

    private System.Windows.Forms.TextBox fileNameTextBox;

    private System.Windows.Forms.Button browseButton;

    private System.Windows.Forms.CheckBox suspendCheckBox;

    private Cyotek.CopyTools.Editors.ParametersMenuButton parameterChooser;

    private System.Windows.Forms.CheckBox hiddenCheckBox;

    private System.Windows.Forms.CheckBox requireNoErrorsCheckBox;

    private System.Windows.Forms.CheckBox logOutputCheckBox;

    #endregion
  }
}
