/*
 * Shows a project's additional hosts as editable text lines and saves them back. ReadSettings
 * hands the project's AdditionalHosts collection to the text box. WriteSettings has the box
 * rebuild its filters from the typed text. The host link opens a dialog that can replace the lines
 * with hosts picked from the project's link map.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LinkLabel = Cyotek.Windows.Forms.LinkLabel;
using WrapLabel = Cyotek.Windows.Forms.WrapLabel;

namespace Cyotek.Web.Crawler.Ui.Design
{
  public class AdditionalHostsEditor : BaseSettingsEditor
  {
    #region Fields

    private IContainer _components;

    private WrapLabel _description;

    private FilterCollectionTextBox _fileHosts;

    private LinkLabel _host;

    #endregion Fields

    #region Constructors

    public AdditionalHostsEditor()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Methods

    public override void ReadSettings()
    {
      WebCrawlerProject project;

      project = this.Settings;

      this.IsUpdating = true;
      this._fileHosts.Filters = project.AdditionalHosts;

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      // Nothing is assigned to the project here; the only step before the base call is asking the
      // box to turn its current text back into filters.
      this._fileHosts.UpdateFiltersFromText();

      base.WriteSettings();
    }

    private void Host_Click(object sender, EventArgs e)
    {
      using (SelectHostsDialog dialog = new SelectHostsDialog(this.Settings.LinkMap))
      {
        dialog.LoadItems(this._fileHosts.Lines);

        // The lines are replaced only when Run returns true, so cancelling keeps the text the user
        // already has.
        if (dialog.Run())
        {
          this._fileHosts.Lines = dialog.SaveItems();
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this._components != null))
      {
        this._components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion Methods

    #region

    private void InitializeComponent()
    {
      this._description = new WrapLabel();
      this._fileHosts = new FilterCollectionTextBox();
      this._host = new LinkLabel();
      this.SuspendLayout();

      this._description.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._description.Location = new Point(-3, 0);
      this._description.Name = "_description";
      this._description.Size = new Size(430, 26);
      this._description.TabIndex = 0;
      this._description.Text = Properties.Resources.AdditionalHostsEditor_Description;

      this._fileHosts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._fileHosts.CueText = null;
      this._fileHosts.Location = new Point(0, 29);
      this._fileHosts.Name = "_fileHosts";
      this._fileHosts.Size = new Size(427, 160);
      this._fileHosts.TabIndex = 1;

      this._host.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this._host.HoverColor = Color.Empty;
      this._host.Location = new Point(0, 195);
      this._host.Name = "_host";
      this._host.RegularColor = Color.Empty;
      this._host.Size = new Size(59, 14);
      this._host.TabIndex = 3;
      this._host.Text = Properties.Resources.AdditionalHostsEditor_Host;
      this._host.Click += Host_Click;

      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.AutoScroll = false;
      this.Controls.Add(this._host);
      this.Controls.Add(this._fileHosts);
      this.Controls.Add(this._description);
      this.Name = "AdditionalHostsEditor";
      this.Size = new Size(427, 209);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
