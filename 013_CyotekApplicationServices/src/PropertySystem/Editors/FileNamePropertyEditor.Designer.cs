using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  public partial class FileNamePropertyEditor
  {
    #region Fields

    private IContainer components;

    private TextBox _textBox;

    private Button _browseButton;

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
      this.SuspendLayout();
      this._textBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
      this._textBox.AutoCompleteMode = AutoCompleteMode.Suggest;
      this._textBox.AutoCompleteSource = AutoCompleteSource.FileSystemDirectories;
      this._textBox.Location = new System.Drawing.Point(0, 2);
      this._textBox.Name = "_textBox";
      this._textBox.Size = new System.Drawing.Size(126, 20);
      this._textBox.TabIndex = 1;
      this._textBox.TextChanged += new System.EventHandler(this._textBox_TextChanged);
      //
      // _browseButton
      //
      this._browseButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this._browseButton.Location = new System.Drawing.Point(132, 0);
      this._browseButton.Name = "_browseButton";
      this._browseButton.Size = new System.Drawing.Size(75, 23);
      this._browseButton.TabIndex = 2;
      this._browseButton.Text = "Browse...";
      this._browseButton.UseVisualStyleBackColor = true;
      this._browseButton.Click += new System.EventHandler(this._browseButton_Click);
      //
      // FileNamePropertyEditor
      //
      this.AutoScaleMode = AutoScaleMode.None;
      this.Controls.Add(this._browseButton);
      this.Controls.Add(this._textBox);
      this.Name = "FileNamePropertyEditor";
      this.Size = new System.Drawing.Size(207, 23);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
    #endregion
  }
}
