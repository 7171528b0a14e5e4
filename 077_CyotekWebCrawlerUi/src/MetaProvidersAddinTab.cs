/*
 * Shows, in an options tab, one line of name, author and author link for each provider in
 * MetaProviderCollection.All. The constructor builds the label and list box through
 * InitializeComponent, so the list box exists before ReadSettings, which runs the base class's
 * reading first and then appends the provider lines.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Implements the Meta providers add-in options tab.
  /// </summary>
  public class MetaProvidersAddinTab : OptionPanel
  {
    #region Fields

    private IContainer _components;

    private System.Windows.Forms.Label _providersLabel;

    private Cyotek.Windows.Forms.ListBox _providersListBox;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MetaProvidersAddinTab"/> class.
    /// </summary>
    public MetaProvidersAddinTab()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Methods

    /// <inheritdoc />
    public override void ReadSettings()
    {
      base.ReadSettings();

      foreach (IMetaProvider provider in MetaProviderCollection.All)
      {
        // Each entry reads as "Name, written by Author (AuthorUri)" and is added after any items
        // the list already holds.
        _providersListBox.Items.Add(string.Format("{0}, written by {1} ({2})", provider.Name, provider.Author, provider.AuthorUri));
      }
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        _components?.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._providersLabel = new System.Windows.Forms.Label();
      this._providersListBox = new Cyotek.Windows.Forms.ListBox();
      this.SuspendLayout();
      // 
      // _providersLabel
      // 
      this._providersLabel.AutoSize = true;
      this._providersLabel.Location = new System.Drawing.Point(0, 0);
      this._providersLabel.Name = "_providersLabel";
      this._providersLabel.Size = new System.Drawing.Size(80, 13);
      this._providersLabel.TabIndex = 0;
      this._providersLabel.Text = "Meta providers:";
      // 
      // _providersListBox
      // 
      this._providersListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._providersListBox.FormattingEnabled = true;
      this._providersListBox.ItemHeight = 17;
      this._providersListBox.Location = new System.Drawing.Point(3, 16);
      this._providersListBox.Name = "_providersListBox";
      this._providersListBox.Size = new System.Drawing.Size(295, 142);
      this._providersListBox.TabIndex = 1;
      // 
      // MetaProvidersAddinTab
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this._providersListBox);
      this.Controls.Add(this._providersLabel);
      this.Name = "MetaProvidersAddinTab";
      this.Size = new System.Drawing.Size(301, 161);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
