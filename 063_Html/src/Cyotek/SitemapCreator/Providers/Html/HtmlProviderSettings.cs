/*
 * Settings page of the HTML sitemap provider, with three text boxes inside one group box.
 * ReadSettings and WriteSettings move the Output, Before and After values of the HtmlSitemap
 * provider's settings into and out of the boxes. Any text change calls MarkChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.SitemapCreator.ApplicationServices.Design;

namespace Cyotek.SitemapCreator.Providers.Html
{
  /// <summary>
  /// Settings editor of the HTML provider: output file, text written before the page, page title.
  /// </summary>
  [ToolboxItem(false)]
  public class HtmlProviderSettings : SettingsEditorBase
  {
    #region Fields

    private TextBox _afterTextBox;

    private TextBox _beforeTextBox;

    private Cyotek.Windows.Forms.GroupBox _groupBox;

    private TextBox _outputTextBox;

    #endregion

    #region Constructors

    public HtmlProviderSettings()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Methods

    public override void ReadSettings()
    {
      ProviderSettings providerSettings;

      // IsUpdating is set before filling; each Text assignment below still raises TextChanged, and
      // so calls MarkChanged.
      this.IsUpdating = true;

      // Reading and writing both look up the provider by typeof(HtmlSitemap) and use the same
      // three keys.
      providerSettings = this.Settings.Providers[typeof(HtmlSitemap)];
      _outputTextBox.Text = providerSettings.Values[SitemapCreatorConstants.ArgumentOutput];
      _beforeTextBox.Text = providerSettings.Values[SitemapCreatorConstants.ArgumentBefore];
      _afterTextBox.Text = providerSettings.Values[SitemapCreatorConstants.ArgumentAfter];

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      ProviderSettings providerSettings;

      providerSettings = this.Settings.Providers[typeof(HtmlSitemap)];
      providerSettings.Values[SitemapCreatorConstants.ArgumentOutput] = _outputTextBox.Text;
      providerSettings.Values[SitemapCreatorConstants.ArgumentBefore] = _beforeTextBox.Text;
      providerSettings.Values[SitemapCreatorConstants.ArgumentAfter] = _afterTextBox.Text;

      base.WriteSettings();
    }

    private TextBox AddField(string text, int top)
    {
      Label label;
      TextBox textBox;

      // The label sits at the given top, and its box sits 16 pixels lower and 3 to the right: tops
      // 16, 55 and 94 put the boxes at 32, 71 and 110.
      label = new Label { AutoSize = true, Location = new Point(38, top), Text = text };
      textBox = new TextBox { Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Location = new Point(41, top + 16), Size = new Size(270, 20) };
      textBox.TextChanged += this.TextBoxTextChangedHandler;

      _groupBox.Controls.Add(label);
      _groupBox.Controls.Add(textBox);

      return textBox;
    }

    private void InitializeComponent()
    {
      this.SuspendLayout();
      _groupBox = new Cyotek.Windows.Forms.GroupBox { Dock = DockStyle.Top, Image = Properties.Resources.HtmlIcon, Size = new Size(320, 140), Text = " &HTML Provider Settings " };
      _outputTextBox = this.AddField("&Output file:", 16);
      _beforeTextBox = this.AddField("Text &before the page:", 55);
      _afterTextBox = this.AddField("Page &title:", 94);
      this.Controls.Add(_groupBox);
      this.Name = "HtmlProviderSettings";
      this.Size = new Size(320, 185);
      this.ResumeLayout(false);
    }

    private void TextBoxTextChangedHandler(object sender, EventArgs e)
    {
      this.MarkChanged();
    }

    #endregion
  }
}
