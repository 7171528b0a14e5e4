using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Properties;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  partial class DonationRequestDialog
  {
    #region Instance Fields

    private System.ComponentModel.IContainer _components;

    #endregion

    #region Instance Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DonationRequestDialog));
      this._header = new HeaderLabel();
      this._message = new WrapLabel();
      this._noThanksButton = new CommandLinkEx();
      this._laterButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // _header
      // 
      this._header.Location = new System.Drawing.Point(11, 9);
      this._header.Name = "_header";
      this._header.Size = new System.Drawing.Size(171, 21);
      this._header.TabIndex = 0;
      this._header.Text = "Help keep {0} updated";
      // 
      // _message
      // 
      this._message.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._message.Location = new System.Drawing.Point(12, 42);
      this._message.Margin = new System.Windows.Forms.Padding(3, 12, 3, 12);
      this._message.Name = "_message";
      this._message.Size = new System.Drawing.Size(440, 91);
      this._message.TabIndex = 1;
      this._message.Text = resources.GetString("_message.Text");
      this._noThanksButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      // 
      // _noThanksButton
      // 
      this._noThanksButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._noThanksButton.Location = new System.Drawing.Point(12, 157);
      this._noThanksButton.Margin = new System.Windows.Forms.Padding(3, 12, 3, 12);
      this._noThanksButton.Name = "_noThanksButton";
      this._noThanksButton.NoteText = null;
      this._noThanksButton.Size = new System.Drawing.Size(440, 83);
      this._noThanksButton.TabIndex = 13;
      this._noThanksButton.Text = "No thanks, I'm broke!";
      this._noThanksButton.Click += new System.EventHandler(this.NoThanks_Click);
      // 
      // _laterButton
      // 
      this._laterButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._laterButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._laterButton.Location = new System.Drawing.Point(377, 252);
      this._laterButton.Name = "_laterButton";
      this._laterButton.Size = new System.Drawing.Size(75, 23);
      this._laterButton.TabIndex = 14;
      this._laterButton.Text = "Later";
      this._laterButton.UseVisualStyleBackColor = true;
      this._laterButton.Click += new System.EventHandler(this.Later_Click);
      // 
      // DonationRequestDialog
      // 
      this.AcceptButton = this._noThanksButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._laterButton;
      this.ClientSize = new System.Drawing.Size(464, 287);
      this.Controls.Add(this._laterButton);
      this.Controls.Add(this._noThanksButton);
      this.Controls.Add(this._message);
      this.Controls.Add(this._header);
      this.Name = "DonationRequestDialog";
      this.Text = "Make a donation";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    #endregion

    private HeaderLabel _header;
    private WrapLabel _message;
    private CommandLinkEx _noThanksButton;
    private Button _laterButton;
  }
}
