namespace Cyotek.CopyTools.Editors
{
  partial class LogViewerForm
  {
    #region Fields

    private System.ComponentModel.IContainer components = null;

    private Cyotek.Windows.Forms.Editors.TextEditor logViewer;

    #endregion

    #region Methods

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogViewerForm));
      this.logViewer = new Cyotek.Windows.Forms.Editors.TextEditor();
      this.SuspendLayout();
      // 
      // logViewer
      // 
      this.logViewer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.logViewer.HelpTopic = null;
      this.logViewer.Location = new System.Drawing.Point(0, 0);
      this.logViewer.Name = "logViewer";
      this.logViewer.ReadOnly = true;
      this.logViewer.ShowOpen = true;
      this.logViewer.ShowRefresh = true;
      this.logViewer.Size = new System.Drawing.Size(612, 486);
      this.logViewer.TabIndex = 0;
      this.logViewer.OpenClicked += new System.EventHandler(this.logViewer_OpenClicked);
      this.logViewer.RefreshRequest += new System.EventHandler(this.logViewer_RefreshRequest);
      // 
      // LogViewerForm
      // 
      this.AutoSaveLayout = true;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(612, 486);
      this.Controls.Add(this.logViewer);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = true;
      this.MinimizeBox = true;
      this.MinimumSize = new System.Drawing.Size(453, 270);
      this.Name = "LogViewerForm";
      this.ShowIcon = true;
      this.ShowInTaskbar = true;
      this.Text = "Log Viewer";
      this.ResumeLayout(false);
    }

    #endregion
  }
}
