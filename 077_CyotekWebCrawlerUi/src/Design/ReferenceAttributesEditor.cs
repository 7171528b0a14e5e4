/*
 * Shows the project's HTML crawl expressions in a filter text box and lays the page out top to
 * bottom. ReadSettings loads the expressions into the editor, and WriteSettings has the editor
 * rebuild its filters from the typed text before the base class writes.
 */
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Design
{
  public class ReferenceAttributesEditor : BaseSettingsEditor
  {
    #region Instance Fields

    private System.ComponentModel.IContainer components = null;

    private WrapLabel informationLabel;

    private FilterCollectionTextBox textEditor;

    private HelpLinkLabel helpLinkLabel;

    private SimpleLabel characterCountLabel;

    #endregion

    #region Constructors

    public ReferenceAttributesEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Reads the settings and updates the UI.
    /// </summary>
    public override void ReadSettings()
    {
      WebCrawlerProject settings = this.Settings;

      this.IsUpdating = true;

      this.textEditor.Filters = settings.HtmlCrawlExpressions;

      base.ReadSettings();
    }

    /// <summary>
    /// Writes the settings as held in the controls.
    /// </summary>
    public override void WriteSettings()
    {
      // The filters are rebuilt from the text before base.WriteSettings runs, so edits typed since
      // the last read are part of the write.
      this.textEditor.UpdateFiltersFromText();

      base.WriteSettings();
    }

    #endregion

    #region Protected Methods

    /// <exclude />
    protected override void OnLayout(LayoutEventArgs e)
    {
      base.OnLayout(e);

      // Skips positioning while textEditor is still unassigned, as before InitializeComponent has
      // run.
      if (this.textEditor != null)
      {
        ControlLayoutExtensions.AlignTo(this.informationLabel, this.characterCountLabel);
        this.textEditor.Top = this.informationLabel.Bottom + this.informationLabel.Margin.Bottom + this.textEditor.Margin.Top;
        // The editor fills the gap down to the help link: with helpLinkLabel.Top 404, Top 149 and
        // a bottom margin of 3, Height = 404 - (149 + 3) = 252.
        this.textEditor.Height = this.helpLinkLabel.Top - (this.textEditor.Top + this.textEditor.Margin.Bottom);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Private Methods

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReferenceAttributesEditor));
      this.textEditor = new FilterCollectionTextBox();
      this.informationLabel = new WrapLabel();
      this.helpLinkLabel = new HelpLinkLabel();
      this.characterCountLabel = new SimpleLabel();
      this.SuspendLayout();
      // 
      // textEditor
      // 
      this.textEditor.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                  | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      this.textEditor.CueText = null;
      this.textEditor.Location = new System.Drawing.Point(0, 149);
      this.textEditor.Name = global::EmbeddedStringTable.LookupString(26234);
      this.textEditor.Size = new System.Drawing.Size(596, 235);
      this.textEditor.TabIndex = 1;
      // 
      // informationLabel
      // 
      this.informationLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      this.informationLabel.Location = new System.Drawing.Point(0, 35);
      this.informationLabel.Name = global::EmbeddedStringTable.LookupString(26276);
      this.informationLabel.Size = new System.Drawing.Size(596, 65);
      this.informationLabel.TabIndex = 0;
      this.informationLabel.Text = resources.GetString(global::EmbeddedStringTable.LookupString(26500));
      // 
      // helpLinkLabel
      // 
      this.helpLinkLabel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.helpLinkLabel.HelpTopic = global::EmbeddedStringTable.LookupString(26296);
      this.helpLinkLabel.Location = new System.Drawing.Point(0, 404);
      this.helpLinkLabel.Name = global::EmbeddedStringTable.LookupString(26317);
      this.helpLinkLabel.Size = new System.Drawing.Size(141, 14);
      this.helpLinkLabel.TabIndex = 2;
      this.helpLinkLabel.Text = global::EmbeddedStringTable.LookupString(26341);
      // 
      // characterCountLabel
      // 
      this.characterCountLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      this.characterCountLabel.BackColor = System.Drawing.SystemColors.Info;
      this.characterCountLabel.BorderStyle = BorderStyle.FixedSingle;
      this.characterCountLabel.FitToWidth = true;
      this.characterCountLabel.ForeColor = System.Drawing.SystemColors.InfoText;
      this.characterCountLabel.Icon = StockIcon.Info;
      this.characterCountLabel.Location = new System.Drawing.Point(0, 0);
      this.characterCountLabel.Name = global::EmbeddedStringTable.LookupString(26517);
      this.characterCountLabel.Padding = new Padding(6);
      this.characterCountLabel.Size = new System.Drawing.Size(596, 30);
      this.characterCountLabel.TabIndex = 3;
      this.characterCountLabel.TabStop = false;
      this.characterCountLabel.Text = global::EmbeddedStringTable.LookupString(26121);
      this.characterCountLabel.WordWrap = true;
      // 
      // ReferenceAttributesEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.AutoScroll = false;
      this.Controls.Add(this.characterCountLabel);
      this.Controls.Add(this.helpLinkLabel);
      this.Controls.Add(this.textEditor);
      this.Controls.Add(this.informationLabel);
      this.Name = global::EmbeddedStringTable.LookupString(26307);
      this.Size = new System.Drawing.Size(596, 418);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
