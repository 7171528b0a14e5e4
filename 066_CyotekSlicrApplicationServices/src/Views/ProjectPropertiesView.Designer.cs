using System.Windows.Forms;

namespace Cyotek.Slicr.ApplicationServices.Views
{
  partial class ProjectPropertiesView
  {
    #region Components

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    #endregion

    #region Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
        this.components.Dispose();

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._borderGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this._sizeLabel = new System.Windows.Forms.Label();
      this._imageFilenameLabel = new System.Windows.Forms.Label();
      this._browseButton = new System.Windows.Forms.Button();
      this._imageFilenameComboBox = new Cyotek.Windows.Forms.ComboBox();
      this._imageFilenameComboBoxLabel = new System.Windows.Forms.Label();
      this._outputOptionsEditor = new Cyotek.Slicr.Ui.OutputOptionsEditor();
      this._errorProvider = new Cyotek.Windows.Forms.ErrorProvider(this.components);
      this._lockedGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this._alwaysOverwriteCheckBox = new System.Windows.Forms.CheckBox();
      this._borderGroupBox.SuspendLayout();
      this._lockedGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // _borderGroupBox
      // 
      this._borderGroupBox.Controls.Add(this._sizeLabel);
      this._borderGroupBox.Controls.Add(this._imageFilenameLabel);
      this._borderGroupBox.Controls.Add(this._browseButton);
      this._borderGroupBox.Controls.Add(this._imageFilenameComboBox);
      this._borderGroupBox.Controls.Add(this._imageFilenameComboBoxLabel);
      this._borderGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
      this._borderGroupBox.Location = new System.Drawing.Point(0, 0);
      this._borderGroupBox.Name = "_borderGroupBox";
      this._borderGroupBox.Size = new System.Drawing.Size(372, 105);
      this._borderGroupBox.TabIndex = 0;
      this._borderGroupBox.TabStop = false;
      this._borderGroupBox.Text = "Image";
      // 
      // _sizeLabel
      // 
      this._sizeLabel.AutoSize = true;
      this._sizeLabel.Location = new System.Drawing.Point(72, 84);
      this._sizeLabel.Name = "_sizeLabel";
      this._sizeLabel.Size = new System.Drawing.Size(0, 13);
      this._sizeLabel.TabIndex = 4;
      // 
      // _imageFilenameLabel
      // 
      this._imageFilenameLabel.AutoSize = true;
      this._imageFilenameLabel.Location = new System.Drawing.Point(3, 84);
      this._imageFilenameLabel.Name = "_imageFilenameLabel";
      this._imageFilenameLabel.Size = new System.Drawing.Size(60, 13);
      this._imageFilenameLabel.TabIndex = 3;
      this._imageFilenameLabel.Text = "File Size: N/A";
      // 
      // _browseButton
      // 
      this._browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._browseButton.Location = new System.Drawing.Point(291, 59);
      this._browseButton.Name = "_browseButton";
      this._browseButton.Size = new System.Drawing.Size(75, 23);
      this._browseButton.TabIndex = 2;
      this._browseButton.Text = "&Browse...";
      this._browseButton.UseVisualStyleBackColor = true;
      this._browseButton.Click += new System.EventHandler(this.BrowseButton_Click);
      // 
      // _imageFilenameComboBox
      // 
      this._imageFilenameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._imageFilenameComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this._imageFilenameComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
      this._imageFilenameComboBox.DelayUpdates = true;
      this._imageFilenameComboBox.Location = new System.Drawing.Point(6, 32);
      this._imageFilenameComboBox.Name = "_imageFilenameComboBox";
      this._imageFilenameComboBox.Size = new System.Drawing.Size(360, 21);
      this._imageFilenameComboBox.TabIndex = 1;
      this._imageFilenameComboBox.TextChanged += new System.EventHandler(this.ImageFileNameComboBox_TextChanged);
      // 
      // _imageFilenameComboBoxLabel
      // 
      this._imageFilenameComboBoxLabel.AutoSize = true;
      this._imageFilenameComboBoxLabel.Location = new System.Drawing.Point(3, 16);
      this._imageFilenameComboBoxLabel.Name = "_imageFilenameComboBoxLabel";
      this._imageFilenameComboBoxLabel.Size = new System.Drawing.Size(84, 13);
      this._imageFilenameComboBoxLabel.TabIndex = 0;
      this._imageFilenameComboBoxLabel.Text = "Image &Filename:";
      // 
      // _outputOptionsEditor
      // 
      this._outputOptionsEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._outputOptionsEditor.AutoApply = true;
      this._outputOptionsEditor.Location = new System.Drawing.Point(6, 19);
      this._outputOptionsEditor.Name = "_outputOptionsEditor";
      this._outputOptionsEditor.Size = new System.Drawing.Size(360, 143);
      this._outputOptionsEditor.TabIndex = 0;
      this._outputOptionsEditor.AllowDefaultFormat = false;
      // 
      // _lockedGroupBox
      // 
      this._lockedGroupBox.Controls.Add(this._outputOptionsEditor);
      this._lockedGroupBox.Controls.Add(this._alwaysOverwriteCheckBox);
      this._lockedGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
      this._lockedGroupBox.Location = new System.Drawing.Point(0, 105);
      this._lockedGroupBox.Name = "_lockedGroupBox";
      this._lockedGroupBox.Size = new System.Drawing.Size(372, 197);
      this._lockedGroupBox.TabIndex = 1;
      this._lockedGroupBox.TabStop = false;
      this._lockedGroupBox.Text = "Export Settings";
      // 
      // _alwaysOverwriteCheckBox
      // 
      this._alwaysOverwriteCheckBox.AutoSize = true;
      this._alwaysOverwriteCheckBox.Location = new System.Drawing.Point(6, 168);
      this._alwaysOverwriteCheckBox.Name = "_alwaysOverwriteCheckBox";
      this._alwaysOverwriteCheckBox.Size = new System.Drawing.Size(126, 17);
      this._alwaysOverwriteCheckBox.TabIndex = 1;
      this._alwaysOverwriteCheckBox.Text = "&Always overwrite files";
      this._alwaysOverwriteCheckBox.UseVisualStyleBackColor = true;
      this._alwaysOverwriteCheckBox.CheckedChanged += new System.EventHandler(this.AlwaysOverwriteCheckBox_CheckedChanged);
      // 
      // ProjectPropertiesView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._lockedGroupBox);
      this.Controls.Add(this._borderGroupBox);
      this.Name = "ProjectPropertiesView";
      this.Size = new System.Drawing.Size(372, 447);
      this._borderGroupBox.ResumeLayout(false);
      this._borderGroupBox.PerformLayout();
      this._lockedGroupBox.ResumeLayout(false);
      this._lockedGroupBox.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    #endregion

    #region Private Fields

    private Label _sizeLabel;

    private Label _imageFilenameLabel;

    private Button _browseButton;

    private Windows.Forms.ComboBox _imageFilenameComboBox;

    private Label _imageFilenameComboBoxLabel;

    private Ui.OutputOptionsEditor _outputOptionsEditor;

    private Windows.Forms.ErrorProvider _errorProvider;

    private Windows.Forms.GroupBox _borderGroupBox;

    private Windows.Forms.GroupBox _lockedGroupBox;

    private CheckBox _alwaysOverwriteCheckBox;

    #endregion
  }
}
