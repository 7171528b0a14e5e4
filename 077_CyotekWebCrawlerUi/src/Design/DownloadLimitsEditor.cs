/*
 * Shows three limit rows for a crawler project: maximum crawled files, minimum file length and
 * maximum file length. ReadSettings copies MaximumFiles, MinimumFileSize and MaximumFileSize into
 * the rows. WriteSettings has each row write its own value back before the base class runs.
 */
using System.Windows.Forms;
using Cyotek.Collections;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Design
{
  public class DownloadLimitsEditor : BaseSettingsEditor
  {
    #region Private Members

    private System.ComponentModel.IContainer _components;

    private LimitInfoEditor _filesLimit;

    private LimitInfoEditor _fileLengthLimit;

    private LimitInfoEditor _pageLengthLimit;

    #endregion

    public DownloadLimitsEditor()
    {
      this.InitializeComponent();
    }

    #region Public Methods

    public override void ReadSettings()
    {
      WebCrawlerProject definition;

      definition = this.Settings;

      // IsUpdating is raised before the three values are assigned, and base.ReadSettings is called
      // only after all three are set.
      this.IsUpdating = true;

      this._fileLengthLimit.Value = definition.MinimumFileSize;
      this._filesLimit.Value = definition.MaximumFiles;
      this._pageLengthLimit.Value = definition.MaximumFileSize;

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      this._filesLimit.WriteSettings();
      this._fileLengthLimit.WriteSettings();
      this._pageLengthLimit.WriteSettings();

      base.WriteSettings();
    }

    #endregion

    #region Overrides 

    protected override void Dispose(bool disposing)
    {
      // _components is only disposed when called from Dispose(), not from a finalizer.
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// The rows sit at y 0, 35 and 61, with a separator line at y 26 between the file count and the
    /// two length rows.
    /// </summary>
    private void InitializeComponent()
    {
      Cyotek.Windows.Forms.Line line;
      this._pageLengthLimit = new LimitInfoEditor();
      this._fileLengthLimit = new LimitInfoEditor();
      this._filesLimit = new LimitInfoEditor();
      line = new Cyotek.Windows.Forms.Line();
      this.SuspendLayout();
      // 
      // _pageLengthLimit
      // 
      this._pageLengthLimit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._pageLengthLimit.EditorSize = 80;
      this._pageLengthLimit.Location = new System.Drawing.Point(0, 61);
      this._pageLengthLimit.Multiplier = 1024;
      this._pageLengthLimit.Name = "_pageLengthLimit";
      this._pageLengthLimit.Size = new System.Drawing.Size(342, 20);
      this._pageLengthLimit.Suffix = "KB";
      this._pageLengthLimit.TabIndex = 2;
      this._pageLengthLimit.Text = "Maximum file &length:";
      // 
      // _fileLengthLimit
      // 
      this._fileLengthLimit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._fileLengthLimit.EditorSize = 80;
      this._fileLengthLimit.Location = new System.Drawing.Point(0, 35);
      this._fileLengthLimit.Multiplier = 1024;
      this._fileLengthLimit.Name = "_fileLengthLimit";
      this._fileLengthLimit.Size = new System.Drawing.Size(342, 20);
      this._fileLengthLimit.Suffix = "KB";
      this._fileLengthLimit.TabIndex = 1;
      this._fileLengthLimit.Text = "Minimum &file length:";
      // 
      // line
      // 
      line.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      line.Location = new System.Drawing.Point(0, 26);
      line.Name = "TEMP_LINE_NAME";
      line.Size = new System.Drawing.Size(342, 3);
      // 
      // _filesLimit
      // 
      this._filesLimit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._filesLimit.EditorSize = 40;
      this._filesLimit.Location = new System.Drawing.Point(0, 0);
      this._filesLimit.Name = "_filesLimit";
      this._filesLimit.Size = new System.Drawing.Size(342, 20);
      this._filesLimit.TabIndex = 0;
      this._filesLimit.Text = "Maximum crawled &files:";
      // 
      // DownloadLimitsEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._pageLengthLimit);
      this.Controls.Add(this._fileLengthLimit);
      this.Controls.Add(line);
      this.Controls.Add(this._filesLimit);
      this.Name = "DownloadLimitsEditor";
      this.Size = new System.Drawing.Size(342, 135);
      this.ResumeLayout(false);

    }

    #endregion
  }
}
