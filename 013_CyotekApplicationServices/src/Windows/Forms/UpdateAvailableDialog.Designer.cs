using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public partial class UpdateAvailableDialog : ApplicationDialog
  {
    #region Instance Fields
    private System.ComponentModel.IContainer components;
    private HeaderLabel _headerLabel;
    private Label _versionLabel;
    private Button _downloadButton;
    private Button _cancelButton;
    private PictureBox _pictureBox;
    private Cyotek.Windows.Forms.GroupBox _group;

    #endregion

    #region Private Methods
    private void _downloadButton_Click(object sender, EventArgs e)
    {
      ProcessHelpers.OpenUrl(this.UpdateUri);
      this.Close();
    }


    private void _cancelButton_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    #endregion
    #region Protected Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion
    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._headerLabel = new Cyotek.Windows.Forms.HeaderLabel();
      this._versionLabel = new System.Windows.Forms.Label();
      this._downloadButton = new System.Windows.Forms.Button();
      this._cancelButton = new System.Windows.Forms.Button();
      this._pictureBox = new System.Windows.Forms.PictureBox();
      this._group = new Cyotek.Windows.Forms.GroupBox();
      ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
      this._group.SuspendLayout();
      this.SuspendLayout();
      // 
      // _headerLabel
      // 
      this._headerLabel.Location = new System.Drawing.Point(116, 33);
      this._headerLabel.Name = "_headerLabel";
      this._headerLabel.Size = new System.Drawing.Size(280, 21);
      this._headerLabel.TabIndex = 0;
      this._headerLabel.Text = "A new update of {0} is available";
      // 
      // _versionLabel
      // 
      this._versionLabel.AutoSize = true;
      this._versionLabel.Location = new System.Drawing.Point(117, 70);
      this._versionLabel.Name = "_versionLabel";
      this._versionLabel.Size = new System.Drawing.Size(204, 13);
      this._versionLabel.TabIndex = 1;
      this._versionLabel.Text = "Would you like to open a web page from which you can download version {0}?";
      // 
      // _downloadButton
      // 
      this._downloadButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this._downloadButton.Location = new System.Drawing.Point(441, 18);
      this._downloadButton.Name = "_downloadButton";
      this._downloadButton.Size = new System.Drawing.Size(75, 23);
      this._downloadButton.TabIndex = 0;
      this._downloadButton.Text = "Download";
      this._downloadButton.UseVisualStyleBackColor = true;
      this._downloadButton.Click += new System.EventHandler(_downloadButton_Click);
      // 
      // _cancelButton
      // 
      this._cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._cancelButton.Location = new System.Drawing.Point(522, 18);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new System.Drawing.Size(75, 23);
      this._cancelButton.TabIndex = 1;
      this._cancelButton.Text = "Cancel";
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += new System.EventHandler(_cancelButton_Click);
      // 
      // _pictureBox
      // 
      this._pictureBox.Location = new System.Drawing.Point(33, 33);
      this._pictureBox.Margin = new System.Windows.Forms.Padding(24, 24, 3, 3);
      this._pictureBox.Name = "_pictureBox";
      this._pictureBox.Size = new System.Drawing.Size(64, 64);
      this._pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this._pictureBox.TabIndex = 9;
      this._pictureBox.TabStop = false;
      // 
      // _group
      // 
      this._group.BackColor = System.Drawing.SystemColors.Control;
      this._group.Controls.Add(this._cancelButton);
      this._group.Controls.Add(this._downloadButton);
      this._group.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._group.Location = new System.Drawing.Point(0, 151);
      this._group.Name = "_group";
      this._group.Size = new System.Drawing.Size(609, 53);
      this._group.TabIndex = 2;
      this._group.TabStop = false;
      // 
      // UpdateAvailableDialog
      // 
      this.AcceptButton = this._downloadButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.CancelButton = this._cancelButton;
      this.ClientSize = new System.Drawing.Size(609, 204);
      this.Controls.Add(this._group);
      this.Controls.Add(this._pictureBox);
      this.Controls.Add(this._versionLabel);
      this.Controls.Add(this._headerLabel);
      this.ForeColor = System.Drawing.SystemColors.WindowText;
      this.Name = "UpdateAvailableDialog";
      this.Text = "Update Available";
      ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
      this._group.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
