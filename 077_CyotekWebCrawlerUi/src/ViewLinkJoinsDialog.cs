/*
 * Shows the details of one crawled link in a resizable dialog. The Close button acts as both its
 * accept button and its cancel button. The two-argument constructor checks its arguments, passes
 * the base and link URIs to the details panel, and keeps the entry. The entry is drawn only in
 * OnShown, so the parameterless constructor produces an empty panel.
 */
using System;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  public class ViewLinkJoinsDialog : Dialog
  {
    #region Fields

    private readonly LinkInfo _entry;

    private System.ComponentModel.IContainer components;

    private LinkDetailsPanel _crawlResultsViewer;

    private Button _closeButton;

    #endregion Fields

    #region Constructors

    public ViewLinkJoinsDialog()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Chaining to this() builds the controls before the argument checks run, so the panel already
    /// exists when its URIs are set.
    /// </summary>
    public ViewLinkJoinsDialog(Uri baseUri, LinkInfo entry)
      : this()
    {
      if (entry == null)
      {
        throw new ArgumentNullException(nameof(entry));
      }

      if (baseUri == null)
      {
        throw new ArgumentNullException(nameof(baseUri));
      }

      _crawlResultsViewer.BaseUri = baseUri;
      _crawlResultsViewer.LinkUri = entry.Uri;
      _entry = entry;
    }

    #endregion Constructors

    #region Methods

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // _entry is null only when the parameterless constructor was used, and in that case nothing
      // is displayed.
      if (_entry != null)
      {
        _crawlResultsViewer.DisplayLink(_entry);
      }
    }

    private void CloseButton_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null) components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._crawlResultsViewer = new LinkDetailsPanel();
      this._closeButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      //
      // _crawlResultsViewer
      //
      this._crawlResultsViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
      this._crawlResultsViewer.Location = new System.Drawing.Point(12, 12);
      this._crawlResultsViewer.Name = "_crawlResultsViewer";
      this._crawlResultsViewer.Size = new System.Drawing.Size(910, 424);
      this._crawlResultsViewer.TabIndex = 0;
      //
      // _closeButton
      //
      this._closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._closeButton.Location = new System.Drawing.Point(847, 442);
      this._closeButton.Name = "_closeButton";
      this._closeButton.Size = new System.Drawing.Size(75, 23);
      this._closeButton.TabIndex = 1;
      this._closeButton.Text = "&Close";
      this._closeButton.UseVisualStyleBackColor = true;
      this._closeButton.Click += new System.EventHandler(this.CloseButton_Click);
      //
      // ViewLinkJoinsDialog
      //
      this.AcceptButton = this._closeButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._closeButton;
      this.ClientSize = new System.Drawing.Size(934, 477);
      this.Controls.Add(this._closeButton);
      this.Controls.Add(this._crawlResultsViewer);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
      this.Name = "ViewLinkJoinsDialog";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Text = "View Link Joins";
      this.ResumeLayout(false);
    }
    #endregion Methods
  }
}
