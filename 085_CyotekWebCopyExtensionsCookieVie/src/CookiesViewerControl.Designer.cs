using Cyotek.Web.Crawler.Ui;

namespace Cyotek.WebCopy.Extensions.CookieViewer
{
  partial class CookiesViewerControl
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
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
      this._cookieListView = new CookieListView();
      this.SuspendLayout();
      // 
      // _cookieListView
      // 
      this._cookieListView.Dock = System.Windows.Forms.DockStyle.Fill;
      this._cookieListView.Location = new System.Drawing.Point(0, 0);
      this._cookieListView.Name = "_cookieListView";
      this._cookieListView.Size = new System.Drawing.Size(635, 300);
      this._cookieListView.TabIndex = 0;
      // 
      // CookiesViewerControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._cookieListView);
      this.Name = "CookiesViewerControl";
      this.Size = new System.Drawing.Size(635, 300);
      this.ResumeLayout(false);

    }

    #endregion

    private CookieListView _cookieListView;
  }
}
