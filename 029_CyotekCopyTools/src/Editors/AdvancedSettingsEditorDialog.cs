/*
 * Three-tab dialog for a profile's advanced settings. Copy flags, excluded process names and
 * volume label are read from and written to their controls directly. The before-run and after-run
 * ProgramInfo objects are stored and also shown in two ProgramEditor controls. They are written
 * back only when OK is clicked, through SaveSettings into the same instances, so Cancel leaves
 * them unchanged.
 */
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  /// <summary>
  /// Edits the copy flags, excluded processes, volume label and the programs run before and after a profile
  /// (used by AdvancedCopyModeEditor; missing from the part).
  /// </summary>
  public class AdvancedSettingsEditorDialog : Dialog
  {
    #region Fields

    private readonly ProgramEditor _afterRunEditor;

    private readonly ProgramEditor _beforeRunEditor;

    private readonly System.Windows.Forms.TextBox _excludedTextBox;

    private readonly CopyFlagsListView _flagsListView;

    private readonly System.Windows.Forms.TextBox _volumeLabelTextBox;

    /// <summary>
    /// The caller's own instance. OK writes the edits into it in place, so the caller sees the
    /// changes through its own reference.
    /// </summary>
    private ProgramInfo _afterRun;

    private ProgramInfo _beforeRun;

    #endregion

    #region Constructors

    public AdvancedSettingsEditorDialog()
    {
      System.Windows.Forms.TabControl tabs;
      System.Windows.Forms.FlowLayoutPanel buttons;
      Button okButton;
      Button cancelButton;
      TableLayoutPanel general;

      _flagsListView = new CopyFlagsListView { Dock = DockStyle.Fill };
      _excludedTextBox = new System.Windows.Forms.TextBox { Dock = DockStyle.Fill };
      _volumeLabelTextBox = new System.Windows.Forms.TextBox { Dock = DockStyle.Fill };
      _beforeRunEditor = new ProgramEditor { Dock = DockStyle.Fill };
      // Only the after-run editor sets this option to false. The before-run editor keeps its
      // default.
      _afterRunEditor = new ProgramEditor { Dock = DockStyle.Fill, HideRunOnlyIfNoErrorsOption = false };
      // Two auto-sized rows for the text boxes, then a last row that takes the remaining height
      // for the flags list.
      general = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3 };
      general.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
      general.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
      general.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      general.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      general.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
      general.Controls.Add(new Label { Text = "&Excluded processes:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
      general.Controls.Add(_excludedTextBox, 1, 0);
      general.Controls.Add(new Label { Text = "&Volume label:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
      general.Controls.Add(_volumeLabelTextBox, 1, 1);
      general.Controls.Add(_flagsListView, 0, 2);
      general.SetColumnSpan(_flagsListView, 2);
      tabs = new System.Windows.Forms.TabControl { Dock = DockStyle.Fill };
      tabs.TabPages.Add(new TabPage("General") { Padding = new Padding(6) });
      tabs.TabPages.Add(new TabPage("Run Before") { Padding = new Padding(6) });
      tabs.TabPages.Add(new TabPage("Run After") { Padding = new Padding(6) });
      tabs.TabPages[0].Controls.Add(general);
      tabs.TabPages[1].Controls.Add(_beforeRunEditor);
      tabs.TabPages[2].Controls.Add(_afterRunEditor);
      // OK has no DialogResult, so its Click handler can save the program editors before it closes
      // the dialog.
      okButton = new Button { Text = "OK" };
      okButton.Click += this.OkButtonClickHandler;
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
      buttons = new System.Windows.Forms.FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
      buttons.Controls.Add(cancelButton);
      buttons.Controls.Add(okButton);

      this.Text = "Advanced Settings";
      this.ClientSize = new System.Drawing.Size(520, 420);
      // When Enter triggers the accept button it raises the same Click handler, so editor changes
      // are saved on that path too.
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
      this.Controls.Add(tabs);
      this.Controls.Add(buttons);
    }

    #endregion

    #region Properties

    public ProgramInfo AfterRun
    {
      get { return _afterRun; }
      set
      {
        _afterRun = value;
        // The editor shows this same instance, and it is also the object that SaveSettings later
        // writes to.
        _afterRunEditor.Program = value;
      }
    }

    public ProgramInfo BeforeRun
    {
      get { return _beforeRun; }
      set
      {
        _beforeRun = value;
        _beforeRunEditor.Program = value;
      }
    }

    public CopyFlags CopyFlags
    {
      // Read live from the list view each time, with no stored copy.
      get { return _flagsListView.CopyFlags; }
      set { _flagsListView.CopyFlags = value; }
    }

    public string ExcludedProcessNames
    {
      get { return _excludedTextBox.Text; }
      set { _excludedTextBox.Text = value; }
    }

    public string VolumeLabel
    {
      get { return _volumeLabelTextBox.Text; }
      set { _volumeLabelTextBox.Text = value; }
    }

    #endregion

    #region Methods

    private void OkButtonClickHandler(object sender, System.EventArgs e)
    {
      // When no program object was given, anything typed into that editor is discarded.
      if (_beforeRun != null)
      {
        _beforeRunEditor.SaveSettings(_beforeRun);
      }

      if (_afterRun != null)
      {
        _afterRunEditor.SaveSettings(_afterRun);
      }

      // Setting DialogResult on a modal form closes it, and this happens only after both saves.
      this.DialogResult = DialogResult.OK;
    }

    #endregion
  }
}
