namespace Cyotek.CopyTools.Editors.ProfileEditors
{
  partial class CopyModeEditor
  {
    #region Fields

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.ImageList _copyModeImageList;

    private Cyotek.Windows.Forms.CommandLinkEx _copyModeMirrorCommandLink;

    private Cyotek.Windows.Forms.HeaderLabel _copyModeHeaderLabel;

    private Cyotek.Windows.Forms.CommandLinkEx _copyModeCopyCommandLink;

    private Cyotek.Windows.Forms.CommandLinkEx _copyModeMoveCommandLink;

    private Cyotek.Windows.Forms.CommandLinkEx _copyModeDeleteCommandLink;

    #endregion Fields

    #region Methods

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._copyModeImageList = new System.Windows.Forms.ImageList(this.components);
      this._copyModeCopyCommandLink = new Cyotek.Windows.Forms.CommandLinkEx();
      this._copyModeHeaderLabel = new Cyotek.Windows.Forms.HeaderLabel();
      this._copyModeMirrorCommandLink = new Cyotek.Windows.Forms.CommandLinkEx();
      this._copyModeMoveCommandLink = new Cyotek.Windows.Forms.CommandLinkEx();
      this._copyModeDeleteCommandLink = new Cyotek.Windows.Forms.CommandLinkEx();
      this.SuspendLayout();
      //
      // _copyModeImageList
      //
      this._copyModeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      this._copyModeImageList.ImageSize = new System.Drawing.Size(96, 32);
      this._copyModeImageList.TransparentColor = System.Drawing.Color.Transparent;
      //
      // _copyModeCopyCommandLink
      //
      this._copyModeCopyCommandLink.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this._copyModeCopyCommandLink.Image = global::Cyotek.CopyTools.Editors.Icons.CopyModeCopy;
      this._copyModeCopyCommandLink.Location = new System.Drawing.Point(12, 52);
      this._copyModeCopyCommandLink.Margin = new System.Windows.Forms.Padding(12, 0, 12, 0);
      this._copyModeCopyCommandLink.Name = "_copyModeCopyCommandLink";
      this._copyModeCopyCommandLink.NoteText = Strings._copyModeCopyCommandLink_NoteText;
      this._copyModeCopyCommandLink.Size = new System.Drawing.Size(430, 72);
      this._copyModeCopyCommandLink.TabIndex = 1;
      this._copyModeCopyCommandLink.Text = Strings._copyModeCopyCommandLink_Text;
      this._copyModeCopyCommandLink.Click += new System.EventHandler(this._copyModeCopyCommandLink_Click);
      //
      // _copyModeHeaderLabel
      //
      this._copyModeHeaderLabel.Location = new System.Drawing.Point(-4, 0);
      this._copyModeHeaderLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 28);
      this._copyModeHeaderLabel.Name = "_copyModeHeaderLabel";
      this._copyModeHeaderLabel.Size = new System.Drawing.Size(184, 21);
      this._copyModeHeaderLabel.TabIndex = 0;
      this._copyModeHeaderLabel.Text = Strings._copyModeHeaderLabel_Text;
      //
      // _copyModeMirrorCommandLink
      //
      this._copyModeMirrorCommandLink.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this._copyModeMirrorCommandLink.Image = global::Cyotek.CopyTools.Editors.Icons.CopyModeMirror;
      this._copyModeMirrorCommandLink.Location = new System.Drawing.Point(12, 124);
      this._copyModeMirrorCommandLink.Margin = new System.Windows.Forms.Padding(12, 0, 12, 0);
      this._copyModeMirrorCommandLink.Name = "_copyModeMirrorCommandLink";
      this._copyModeMirrorCommandLink.NoteText = Strings._copyModeMirrorCommandLink_NoteText;
      this._copyModeMirrorCommandLink.Size = new System.Drawing.Size(430, 72);
      this._copyModeMirrorCommandLink.TabIndex = 2;
      this._copyModeMirrorCommandLink.Text = Strings._copyModeMirrorCommandLink_Text;
      this._copyModeMirrorCommandLink.Click += new System.EventHandler(this._copyModeMirrorCommandLink_Click);
      //
      // _copyModeMoveCommandLink
      //
      this._copyModeMoveCommandLink.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this._copyModeMoveCommandLink.Image = global::Cyotek.CopyTools.Editors.Icons.CopyModeMove;
      this._copyModeMoveCommandLink.Location = new System.Drawing.Point(12, 196);
      this._copyModeMoveCommandLink.Margin = new System.Windows.Forms.Padding(12, 0, 12, 0);
      this._copyModeMoveCommandLink.Name = "_copyModeMoveCommandLink";
      this._copyModeMoveCommandLink.NoteText = Strings._copyModeMoveCommandLink_NoteText;
      this._copyModeMoveCommandLink.Size = new System.Drawing.Size(430, 72);
      this._copyModeMoveCommandLink.TabIndex = 3;
      this._copyModeMoveCommandLink.Text = Strings._copyModeMoveCommandLink_Text;
      this._copyModeMoveCommandLink.Click += new System.EventHandler(this._copyModeMoveCommandLink_Click);
      //
      // _copyModeDeleteCommandLink
      //
      this._copyModeDeleteCommandLink.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this._copyModeDeleteCommandLink.Image = global::Cyotek.CopyTools.Editors.Icons.CopyModeDelete;
      this._copyModeDeleteCommandLink.Location = new System.Drawing.Point(12, 268);
      this._copyModeDeleteCommandLink.Margin = new System.Windows.Forms.Padding(12, 0, 12, 0);
      this._copyModeDeleteCommandLink.Name = "_copyModeDeleteCommandLink";
      this._copyModeDeleteCommandLink.NoteText = Strings._copyModeDeleteCommandLink_NoteText;
      this._copyModeDeleteCommandLink.Size = new System.Drawing.Size(430, 72);
      this._copyModeDeleteCommandLink.TabIndex = 4;
      this._copyModeDeleteCommandLink.Text = Strings._copyModeDeleteCommandLink_Text;
      this._copyModeDeleteCommandLink.Click += new System.EventHandler(this._copyModeDeleteCommandLink_Click);
      //
      // CopyModeEditor
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._copyModeHeaderLabel);
      this.Controls.Add(this._copyModeCopyCommandLink);
      this.Controls.Add(this._copyModeMirrorCommandLink);
      this.Controls.Add(this._copyModeMoveCommandLink);
      this.Controls.Add(this._copyModeDeleteCommandLink);
      this.Name = "CopyModeEditor";
      this.Size = new System.Drawing.Size(454, 408);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Methods
  }
}
