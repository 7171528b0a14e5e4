/*
 * A panel that lists each installed sitemap provider in a combo box and shows the selected
 * provider's preview output in a read-only text editor. The run button, refresh requests and
 * selection changes all lead into RunProvider. RunProvider clears the editor, asks the provider
 * for output, then shows it with highlighting chosen by MIME type. A file change on the
 * application resets the editor to its empty, disabled state. OnInitialize fills the combo and
 * subscribes to file changes, so the panel does nothing useful before it runs.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.Editors;
using Cyotek.Windows.Forms.TextEditor;
using Cyotek.Windows.Forms.TextEditor.Folding;
using Cyotek.Windows.Forms.TextEditor.Highlighting;
using Cyotek.SitemapCreator.Addins.Preview.Properties;

namespace Cyotek.SitemapCreator.Addins.Preview
{
  public partial class SitemapPreviewViewControl : ViewerInterfaceBase
  {
    #region Constructors

    public SitemapPreviewViewControl()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Methods

    protected override void OnInitialize(IViewer view)
    {
      base.OnInitialize(view);

      _providerTextBox.Font = this.Application.Settings.FixedFont;

      foreach (ISitemapProvider addin in SitemapProviderCollection.All)
      {
        // Tag holds the provider's Name, which RunProvider later uses as the key into both the
        // provider collection and the project's provider settings.
        _providerComboBox.Items.Add(new ImageComboItem
        {
          Text = addin.Title,
          Tag = addin.Name,
          Image = addin.SmallIcon
        });
      }

      // Setting the index raises SelectedIndexChanged, which enables the run button and asks it to
      // perform a click.
      if (_providerComboBox.Items.Count > 0)
      {
        _providerComboBox.SelectedIndex = 0;
      }

      this.Application.FileChanged += this.Application_FileChanged;
    }

    protected override void OnRefreshRequest()
    {
      base.OnRefreshRequest();

      // RunProvider reads the selected item's Tag, so it is only called while something is
      // selected.
      if (_providerComboBox.SelectedIndex != -1)
      {
        this.RunProvider();
      }
    }

    protected override void OnSettingsChanged()
    {
      _providerTextBox.Font = this.Application.Settings.FixedFont;

      base.OnSettingsChanged();
    }

    private void RunProvider()
    {
      ISitemapCreatorApplication application;
      SitemapCreatorProject project;

      application = (ISitemapCreatorApplication)this.Application;
      project = application.Project;

      // With no project open, nothing changes, not even the status text.
      if (project != null)
      {
        string key;
        ISitemapProvider provider;
        ProviderSettings settings;

        key = ((ImageComboItem)_providerComboBox.SelectedItem).Tag.ToString();
        provider = SitemapProviderCollection.All[key];
        settings = project.Providers[key];

        application.StatusText = Strings.StatusGenerating;

        // Clearing first means a provider that cannot preview, throws or returns null leaves the
        // editor empty rather than showing the previous output.
        this.SetTextEditorIdle();

        if (provider.CanPreview(settings.Values))
        {
          try
          {
            ProviderOutput previewData;

            previewData = provider.Preview(application.SitemapCreator, project, settings.Values);

            if (previewData != null)
            {
              _providerTextBox.Text = previewData.Data;
              _providerTextBox.Enabled = true;

              // Only JSON and XML output get highlighting and enable the button that opens the
              // text in a separate form. Any other type is still shown, with default highlighting.
              // JSON uses the javascript highlighter.
              string mimeType = previewData.MimeType.ToLowerInvariant();
              if (mimeType == "application/json")
              {
                _providerTextBox.Document.HighlightingStrategy = HighlightingManager.Manager.FindHighlighter("javascript");
                _copyTextButton.Enabled = true;
              }
              else if (mimeType == "text/xml")
              {
                _providerTextBox.Document.HighlightingStrategy = HighlightingManager.Manager.FindHighlighter("XML");
                _providerTextBox.Document.FoldingManager.FoldingStrategy = new XmlFoldingStrategy();
                _copyTextButton.Enabled = true;
              }
              // For output other than XML, the folding strategy is still null from
              // SetTextEditorIdle.
              _providerTextBox.Document.FoldingManager.UpdateFolds();
            }
          }
          catch (Exception ex)
          {
            // Any exception from generating or displaying the output is shown in a dialog that
            // names the provider. The status text is still cleared afterwards.
            this.Application.ShowExceptionDialog(ex, Strings.PreviewFailedMessage, string.Format(Strings.PreviewFailedDetails, provider.Title));
          }
        }
        else
        {
          MessageWindow.Show(Strings.PreviewNotSupportedMessage, this.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        application.StatusText = string.Empty;
      }
    }

    /// <summary>
    /// Empties and disables the editor, disables the form button, and restores default highlighting
    /// with no folding.
    /// </summary>
    private void SetTextEditorIdle()
    {
      _providerTextBox.Text = string.Empty;
      _providerTextBox.Enabled = false;
      _copyTextButton.Enabled = false;
      _providerTextBox.Document.HighlightingStrategy = HighlightingManager.Manager.DefaultHighlighting;
      _providerTextBox.Document.FoldingManager.FoldingStrategy = null;
    }

    /// <summary>
    /// A file change makes the shown preview stale, so it is cleared rather than regenerated.
    /// </summary>
    private void Application_FileChanged(object sender, EventArgs e)
    {
      this.SetTextEditorIdle();
    }

    private void Button_Click(object sender, EventArgs e)
    {
      // Opens a non-modal form holding the editor text as it is at the moment of the click.
      TextEditorForm form = new TextEditorForm();
      form.EditText = _providerTextBox.Text;
      form.Show();
    }

    private void button1_Click(object sender, EventArgs e)
    {
      this.RunProvider();
    }

    private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The run button is enabled only while a provider is selected. PerformClick sends selection
      // changes through the same handler as a manual click.
      _runButton.Enabled = _providerComboBox.SelectedIndex != -1;

      if (_runButton.Enabled)
      {
        _runButton.PerformClick();
      }
    }

    #endregion Methods
  }
}
