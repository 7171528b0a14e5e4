using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Cyotek.ColorPaletteEditor.Serialization;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using ColorCollection = Cyotek.Drawing.ColorCollection;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  public partial class ImportPaletteControl : UserControl
  {
    #region Static Fields

    private static readonly object _eventBrowseFile = new object();

    private static readonly object _eventImport = new object();

    #endregion

    #region Fields

    private string _fileName;

    private bool _ignoreDuplicates;

    private ColorCollection _imported;

    private ColorCollection _palette;

    #endregion

    #region Constructors

    public ImportPaletteControl()
    {
      this.InitializeComponent();

      // Matches the checkbox, which starts checked, so the field and the control agree before the
      // first CheckedChanged.
      _ignoreDuplicates = true;
    }

    #endregion

    #region Public Events

    [Category("Action")]
    public event EventHandler<CancelEventArgs> BrowseFile
    {
      add => this.Events.AddHandler(_eventBrowseFile, value);
      remove => this.Events.RemoveHandler(_eventBrowseFile, value);
    }

    [Category("Action")]
    public event EventHandler<ImportPaletteEventArgs> Import
    {
      add => this.Events.AddHandler(_eventImport, value);
      remove => this.Events.RemoveHandler(_eventImport, value);
    }

    #endregion

    #region Public Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string FileName
    {
      get => _fileName;
      set
      {
        // Skips unchanged values so setting the same name does not raise TextChanged and reload
        // the file.
        if (!string.Equals(_fileName, value))
        {
          _fileName = value;
          this.textBoxFileName.Text = value;
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IgnoreDuplicates
    {
      get => _ignoreDuplicates;
      set => _ignoreDuplicates = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ColorCollection Imported
    {
      get => _imported;
      set => _imported = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PeColorGrid OriginalColorGrid => this.originalColorGrid;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ColorCollection Palette
    {
      get => _palette;
      set
      {
        _palette = value;
        this.originalColorGrid.Colors = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PeColorGrid PreviewColorGrid => this.previewColorGrid;

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns true only when a name is set and the file exists; otherwise it focuses the name box
    /// and shows a message.
    /// </summary>
    public bool ValidateFields()
    {
      bool result = false;

      if (string.IsNullOrEmpty(_fileName))
      {
        this.Focus(this.textBoxFileName, "You must select a valid palette file to import.");
      }
      else if (!File.Exists(_fileName))
      {
        this.Focus(this.textBoxFileName, "The palette file does not exist.");
      }
      else
      {
        result = true;
      }

      return result;
    }

    protected virtual void OnBrowseFile(CancelEventArgs e)
    {
      EventHandler<CancelEventArgs> handler;

      handler = (EventHandler<CancelEventArgs>)this.Events[_eventBrowseFile];

      handler?.Invoke(this, e);
    }

    protected virtual void OnImport(ImportPaletteEventArgs e)
    {
      EventHandler<ImportPaletteEventArgs> handler;

      handler = (EventHandler<ImportPaletteEventArgs>)this.Events[_eventImport];

      handler?.Invoke(this, e);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      if (!this.IsDesignTime())
      {
        this.groupBoxPalette.T("Palette");
        this.checkBoxIgnoreDuplicates.T("Skip duplicates", 'd');
        this.groupBoxOriginalColors.T("Original Colors");
        this.buttonBrowse.T("Browse...", 'b');
        this.labelFileName.T("File &Name:", 'f');
        this.groupBoxResult.T("Result");
      }
    }

    /// <summary>
    /// A BrowseFile handler can set Cancel to supply the file itself and suppress the dialog.
    /// </summary>
    private void buttonBrowse_Click(object sender, EventArgs e)
    {
      CancelEventArgs cancel;

      cancel = new CancelEventArgs();
      this.OnBrowseFile(cancel);

      if (!cancel.Cancel)
      {
        using (OpenFileDialog dialog = new OpenFileDialog()
        {
          DefaultExt = "*.pal",
          Filter = SerializationManager.DefaultOpenFilter,
          Title = "Import Palette..."
        })
        {
          dialog.SetFileName(this.textBoxFileName.Text);

          if (dialog.ShowDialog(this) == DialogResult.OK)
          {
            this.textBoxFileName.Text = dialog.FileName;
          }
        }
      }
    }

    /// <summary>
    /// Every edit to the text re-reads the file, whether it is typed or set through FileName or the
    /// browse dialog.
    /// </summary>
    private void textBoxFileName_TextChanged(object sender, EventArgs e)
    {
      _fileName = this.textBoxFileName.Text;
      this.UpdateImport();
    }

    private void checkBoxIgnoreDuplicates_CheckedChanged(object sender, EventArgs e)
    {
      _ignoreDuplicates = this.checkBoxIgnoreDuplicates.Checked;
      this.UpdateImport();
    }

    private void Focus(Control control, string message)
    {
      if (control.CanFocus)
      {
        control.Focus();
      }

      MessageWindow.Show(TranslationProvider.Translate(message), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    /// <summary>
    /// Rebuilds the preview from a copy of Palette so the original collection and its grid stay
    /// untouched; with no palette set, the preview starts empty.
    /// </summary>
    private void UpdateImport()
    {
      try
      {
        ColorCollection importSource;
        ColorCollection importResult;
        ImportPaletteEventArgs args;

        importSource = _palette?.Clone();

        if (importSource == null)
        {
          importSource = new ColorCollection();
        }

        // Holds only the entries taken from the file, so Imported lists what would be added rather
        // than the merged result.
        importResult = new ColorCollection();

        if (!string.IsNullOrEmpty(_fileName))
        {
          if (!File.Exists(_fileName))
          {
            this.errorProvider.SetError(this.textBoxFileName, TranslationProvider.Translate("The palette file does not exist."));
            // Returns before the preview, the Imported value and the error state are updated, so
            // they keep whatever the last successful run left.
            return;
          }
          else
          {
            ColorCollection colors;

            // An Import handler can set Cancel and supply its own Palette, which is then used in
            // place of reading the file; a null Palette adds nothing.
            args = new ImportPaletteEventArgs();
            this.OnImport(args);

            colors = args.Cancel ? args.Palette : SerializationManager.LoadPalette(_fileName);

            if (colors != null)
            {
              foreach (ColorEntry entry in colors)
              {
                // Each added entry also goes into importSource, so later entries from the same
                // file are checked against it as well as against the original colors.
                if (_ignoreDuplicates || !importSource.Contains(entry))
                {
                  importSource.Add(entry);
                  importResult.Add(entry);
                }
              }
            }
          }
        }

        // These three steps run only after the load and merge succeed; any exception leaves the
        // previous preview and Imported value in place and shows the innermost message.
        this.previewColorGrid.Colors = importSource;
        this.errorProvider.ClearError(this.textBoxFileName);
        _imported = importResult;
      }
      catch (Exception ex)
      {
        this.errorProvider.SetError(this.textBoxFileName, ex.GetBaseException().Message);
      }
    }

    #endregion
  }
}
