using Cyotek.SitemapCreator.Addins.Preview.Properties;

namespace Cyotek.SitemapCreator.Addins.Preview
{
  partial class SitemapPreviewViewControl
  {
    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._providerLabel = new System.Windows.Forms.Label();
      this._copyTextButton = new System.Windows.Forms.Button();
      this._providerComboBox = new Cyotek.Windows.Forms.ImageComboBox();
      this._providerTextBox = new ActionTextEditor();
      this._runButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // _providerLabel
      // 
      this._providerLabel.AutoSize = true;
      this._providerLabel.Location = new System.Drawing.Point(0, 7);
      this._providerLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this._providerLabel.Name = "_fileNameLabel";
      this._providerLabel.Size = new System.Drawing.Size(100, 13);
      this._providerLabel.TabIndex = 0;
      this._providerLabel.Text = "Data provider:";
      // 
      // _button1
      // 
      this._runButton.Location = new System.Drawing.Point(298, 0);
      this._runButton.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this._runButton.Name = "_button1";
      this._runButton.Size = new System.Drawing.Size(26, 26);
      this._runButton.TabIndex = 2;
      this._runButton.Enabled = false;
      this._runButton.Image = Cyotek.SitemapCreator.Addins.Preview.Properties.Resources.RefreshIcon;
      this._runButton.UseVisualStyleBackColor = true;
      this._runButton.Click += new System.EventHandler(this.button1_Click);
      // 
      // _comboBox1
      // 
      this._providerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._providerComboBox.FormattingEnabled = true;
      this._providerComboBox.FullRowSelect = false;
      this._providerComboBox.ItemHeight = 17;
      this._providerComboBox.Location = new System.Drawing.Point(106, 3);
      this._providerComboBox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this._providerComboBox.Name = "_comboBox1";
      this._providerComboBox.Size = new System.Drawing.Size(186, 23);
      this._providerComboBox.TabIndex = 1;
      this._providerComboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
      // 
      // _textBox1
      // 
      this._providerTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._providerTextBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this._providerTextBox.Enabled = false;
      this._providerTextBox.IsReadOnly = true;
      this._providerTextBox.Location = new System.Drawing.Point(0, 32);
      this._providerTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this._providerTextBox.Name = "_textBox1";
      this._providerTextBox.Size = new System.Drawing.Size(536, 136);
      this._providerTextBox.TabIndex = 4;
      // 
      // _button2
      // 
      this._copyTextButton.Enabled = false;
      this._copyTextButton.Image = (System.Drawing.Image)(Properties.Resources.EditIcon);
      this._copyTextButton.Location = new System.Drawing.Point(330, 0);
      this._copyTextButton.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this._copyTextButton.Name = "_button2";
      this._copyTextButton.Size = new System.Drawing.Size(26, 26);
      this._copyTextButton.TabIndex = 3;
      this._copyTextButton.UseVisualStyleBackColor = true;
      this._copyTextButton.Click += new System.EventHandler(this.Button_Click);
      // 
      // SitemapPreviewViewControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._copyTextButton);
      this.Controls.Add(this._runButton);
      this.Controls.Add(this._providerTextBox);
      this.Controls.Add(this._providerComboBox);
      this.Controls.Add(this._providerLabel);
      this.Name = "SitemapPreviewViewControl";
      this.Size = new System.Drawing.Size(536, 168);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Methods

    #region Fields

    private System.ComponentModel.IContainer _components;

    private System.Windows.Forms.Button _copyTextButton;

    private System.Windows.Forms.Button _runButton;

    private System.Windows.Forms.Label _providerLabel;

    private Cyotek.Windows.Forms.ImageComboBox _providerComboBox;

    private ActionTextEditor _providerTextBox;

    #endregion Fields
  }
}
