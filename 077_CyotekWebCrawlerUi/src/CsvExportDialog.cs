/*
 * Lets the user pick an output file, separator, header option and columns, then exports the
 * project's link map to CSV. OnLoad records the space below the options panel and collapses the
 * panel. OnShown fills the column list, suggests a filename and expands the panel. Each toggle
 * resizes the form from the recorded offset.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.Editors;

namespace Cyotek.Web.Crawler.Ui
{
  public partial class CsvExportDialog : Dialog
  {
    #region Fields

    private readonly string _baseFileName;

    private readonly WebCrawlerProject _project;

    private int _heightOffset;

    #endregion

    #region Constructors

    public CsvExportDialog()
    {
      this.InitializeComponent();
    }

    public CsvExportDialog(WebCrawlerProject project, string baseFileName)
      : this()
    {
      _project = project;
      _baseFileName = baseFileName;
    }

    #endregion

    #region Methods

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // This is measured before collapsing so the margin under the panel stays fixed; at designer
      // sizes, 344 - (54 + 249) = 41.
      _heightOffset = this.ClientSize.Height - _sectionPanel.Bottom;

      // The bottom anchor is dropped while the panel toggles, so resizing the form in
      // _sectionPanel_Toggled doesn't also stretch the panel; OnShown restores it.
      _sectionPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

      _sectionPanel.Collapse();
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // Every LinkInfoListViewColumn except None is listed, titled by
      // LinkInfoTextSupport.GetTitle, and the last predicate accepts every item.
      CheckedListBoxExtensions.PopulateEnumItemsCore<LinkInfoListViewColumn>(_columnsListBox, item => item != LinkInfoListViewColumn.None, LinkInfoTextSupport.GetTitle, item => true);

      if (!string.IsNullOrEmpty(_baseFileName))
      {
        _filenameTextBox.Text = !string.IsNullOrEmpty(_baseFileName) ? Path.ChangeExtension(_baseFileName, EmbeddedStringTable.LookupString(15594)) : string.Empty;
      }

      _sectionPanel.Expand();

      _sectionPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
    }

    private void _cancelButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;

      this.Close();
    }

    private void _exportButton_Click(object sender, EventArgs e)
    {
      string fileName;
      LinkInfoListViewColumn[] columns;
      char separatorChar;

      fileName = _filenameTextBox.Text;
      columns = CheckedListBoxExtensions.GetCheckedEnumValues<LinkInfoListViewColumn>(_columnsListBox);
      // TryParse fails on empty text and leaves '\0', which the checks below reject.
      char.TryParse(_separatorCharTextBox.Text, out separatorChar);

      // None keeps the dialog open when a check fails, even though this is the AcceptButton.
      this.DialogResult = System.Windows.Forms.DialogResult.None;

      if (string.IsNullOrEmpty(fileName))
      {
        MessageWindow.Warn(EmbeddedStringTable.LookupString(15020), this.Text);
      }
      else if (separatorChar == '\0')
      {
        MessageWindow.Warn(EmbeddedStringTable.LookupString(13315), this.Text);
      }
      else if (columns.Length == 0)
      {
        MessageWindow.Warn(EmbeddedStringTable.LookupString(13367), this.Text);
      }
      else
      {
        // Relative names resolve against the current directory, while a rooted name is returned
        // unchanged.
        fileName = Path.Combine(Environment.CurrentDirectory, fileName);

        try
        {
          LinkMapExporter exporter;

          exporter = new LinkMapExporter(_project.LinkMap, columns)
          {
            WriteHeaderRow = _writeHeaderRowCheckBox.Checked,
            SeparatorChar = separatorChar
          };
          exporter.ExportToCsv(fileName);

          this.DialogResult = System.Windows.Forms.DialogResult.OK;

          this.Close();

          MessageWindow.Show(string.Format(EmbeddedStringTable.LookupString(13422), fileName), EmbeddedStringTable.LookupString(13435), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
          // On failure DialogResult stays None, so the dialog stays open.
          ExceptionHandler.ExceptionManager.ProcessUserException(ex, EmbeddedStringTable.LookupString(13435), EmbeddedStringTable.LookupString(14271));
        }
      }
    }

    private void _sectionPanel_Toggled(object sender, EventArgs e)
    {
      // This keeps the recorded margin below the panel as it collapses or expands.
      this.SetClientHeight(_sectionPanel.Bottom + _heightOffset);
    }

    #endregion

    private Cyotek.Windows.Forms.Editors.FileBrowseTextBox _filenameTextBox;
  }
}
