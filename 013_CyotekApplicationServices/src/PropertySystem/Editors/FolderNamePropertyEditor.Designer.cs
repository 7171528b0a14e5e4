using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Properties;

namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  public partial class FolderNamePropertyEditor
  {
    #region Fields

    private IContainer components;

    private TextBox _textBox;

    private Button _browseButton;

    private Button _findButton;

    #endregion

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this._textBox = new TextBox();
      _browseButton = new Button();
      this._findButton = new Button();
      this.SuspendLayout();
      //
      // _textBox
      //
      this._textBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
      this._textBox.AutoCompleteMode = AutoCompleteMode.Suggest;
      this._textBox.AutoCompleteSource = AutoCompleteSource.FileSystemDirectories;
      this._textBox.Location = new System.Drawing.Point(0, 2);
      this._textBox.Name = "_textBox";
      this._textBox.Size = new System.Drawing.Size(97, 20);
      this._textBox.TabIndex = 1;
      this._textBox.TextChanged += new System.EventHandler(this._textBox_TextChanged);
      //
      // _browseButton
      //
      this._browseButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this._browseButton.Location = new System.Drawing.Point(103, 0);
      this._browseButton.Name = "_browseButton";
      this._browseButton.Size = new System.Drawing.Size(75, 23);
      this._browseButton.TabIndex = 2;
      this._browseButton.Text = "Browse...";
      this._browseButton.UseVisualStyleBackColor = true;
      this._browseButton.Click += new System.EventHandler(this._browseButton_Click);
      //
      // _findButton
      //
      this._findButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this._findButton.Image = Resources.ImageResource5;
      this._findButton.Location = new System.Drawing.Point(184, 0);
      this._findButton.Name = "_findButton";
      this._findButton.Size = new System.Drawing.Size(23, 23);
      this._findButton.TabIndex = 3;
      this._findButton.UseVisualStyleBackColor = true;
      this._findButton.Click += new System.EventHandler(this._findButton_Click);
      //
      // FolderNamePropertyEditor
      //
      this.AutoScaleMode = AutoScaleMode.None;
      this.Controls.Add(this._findButton);
      this.Controls.Add(this._browseButton);
      this.Controls.Add(this._textBox);
      this.Name = "FolderNamePropertyEditor";
      this.Size = new System.Drawing.Size(207, 23);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
    #endregion
  }
}
