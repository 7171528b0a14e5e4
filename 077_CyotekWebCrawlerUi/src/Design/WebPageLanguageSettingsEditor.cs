/*
 * Settings page for the project's AcceptLanguage value, edited as a list of cultures with quality
 * values. ReadSettings loads every known culture into the editor's combo box and then parses the
 * stored string. WriteSettings stores the list's string form.
 */
using System.Globalization;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Design
{
  public class WebPageLanguageSettingsEditor : BaseSettingsEditor
  {
    #region Fields

    private System.ComponentModel.IContainer components;
    private QualityValueListEditor _acceptCultures;

    #endregion

    #region Constructors

    public WebPageLanguageSettingsEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Methods

    public override void ReadSettings()
    {
      this.IsUpdating = true;

      this.Fill();

      if (QualityValueCollection.TryParse(this.Settings.AcceptLanguage, out QualityValueCollection projectLanguages))
      {
        this._acceptCultures.Values = projectLanguages;
      }
      else
      {
        // A stored value that fails to parse is shown as an empty list.
        this._acceptCultures.Values = new QualityValueCollection();
      }

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      base.WriteSettings();

      this.Settings.AcceptLanguage = this._acceptCultures.Values.ToString();
    }

    private void Fill()
    {
      CultureInfo[] cultures;

      cultures = CultureInfo.GetCultures(CultureTypes.AllCultures);

      QualityValueListEditor.QualityValueListItem[] items;

      items = new QualityValueListEditor.QualityValueListItem[cultures.Length];

      for (int i = 0; i < cultures.Length; i++)
      {
        CultureInfo culture;

        culture = cultures[i];
        // Each label is the culture's display name followed by its name in brackets, and the name
        // is the item's value. For example, a culture named "de-DE" gets its display name plus "
        // [de-DE]" as the label and "de-DE" as the value.
        items[i] = new QualityValueListEditor.QualityValueListItem(culture.DisplayName + @" [" + culture.Name + @"]", culture.Name);
      }

      this._acceptCultures.LoadComboBox(items);
    }

    private void FilterListValueChanged(object sender, System.EventArgs e)
    {
      this.MarkChanged();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._acceptCultures = new QualityValueListEditor();
      this.SuspendLayout();
      // 
      // _acceptCultures
      // 
      this._acceptCultures.Dock = DockStyle.Fill;
      this._acceptCultures.Location = new System.Drawing.Point(0, 0);
      this._acceptCultures.Name = "_acceptCultures";
      this._acceptCultures.Size = new System.Drawing.Size(598, 345);
      this._acceptCultures.TabIndex = 0;
      this._acceptCultures.Text = "";
      this._acceptCultures.CollectionChanged += this.FilterListValueChanged;
      // 
      // PageLanguageSettingsEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = false;
      this.Controls.Add(this._acceptCultures);
      this.Name = "PageLanguageSettingsEditor";
      this.Size = new System.Drawing.Size(598, 345);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
