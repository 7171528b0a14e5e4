/*
 * Configures, previews and saves a swatch image for a color palette. Every editor control's change
 * event restarts _timer, and on each tick LoadImage copies the control values into the shared
 * _config token, asks _renderer for a new bitmap and shows it. _config is the same instance held
 * by the renderer and the command bar, so whenever it is replaced (defaults or a preset)
 * ApplyConfig must run before LoadDefaultValues. OK validates the options, saves the bitmap and
 * records the config as the last used preset before closing.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Media;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.ResourceManager;
using Cyotek.Drawing.Imaging;
using Cyotek.Windows.Forms;

#endregion

namespace Cyotek.ColorPaletteEditor.Extensions.PreviewImage
{
  internal sealed partial class PreviewImageDialog : Dialog
  {
    #region Constants

    private const string _title = "Swatch Image";

    #endregion

    #region Fields

    /// <summary>
    /// Created only by the palette constructor, so the dialog must be built through that overload
    /// before ApplyConfig or LoadImage run.
    /// </summary>
    private readonly PreviewImageRenderer _renderer;

    /// <summary>
    /// Latest rendered bitmap, owned here and disposed before each re-render; it stays null when
    /// rendering fails, which ValidateOptions treats as nothing to save.
    /// </summary>
    private Bitmap _image;

    /// <summary>
    /// Null until OnShown or a preset load assigns it.
    /// </summary>
    private PreviewImageGeneratorConfigToken _config;

    /// <summary>
    /// Re-entrancy guard: setting the target's Value raises its ValueChanged, which would call
    /// SetNumerics back with source and target swapped.
    /// </summary>
    private bool _suspendNumericChanged;

    private ColorPalette _palette;

    #endregion

    #region Constructors

    public PreviewImageDialog()
    {
      this.InitializeComponent();
    }

    public PreviewImageDialog(ColorPalette palette)
      : this()
    {
      this.Palette = palette;
      _renderer = new PreviewImageRenderer { Palette = palette };

      // Restores the saved window size.
      SettingsKey.DefaultSettings.LoadWindowSize(this);
    }

    #endregion

    #region Properties

    public ColorPalette Palette
    {
      get { return _palette; }
      set { _palette = value; }
    }

    #endregion

    #region Overridden Members

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      TranslationServices.T(this, "Preview Image Options");
      TranslationServices.T(_tabPageLayout, "Layout");

      // layout
      TranslationServices.T(groupBoxSize, "Size");
      TranslationServices.T(labelColumns, "&Columns:", 'c');
      TranslationServices.T(labelRows, "&Rows:", 'r');
      TranslationServices.T(_marginsGroupBox, "&Margins", 'm');
      TranslationServices.T(_spacingGroupBox, "&Spacing", 's');
      _spacingEditor.Translate();
      TranslationServices.T(_groupBoxBackgroundColor, "Background", 'b');

      // output
      TranslationServices.T(_outputGroupBox, "Save Image as");
      TranslationServices.T(_filenameLabel, "Path:", 'f');
      TranslationServices.T(_browseButton, "Br&owse...", 'o');

      // colors
      TranslationServices.T(_tabPageColors, "Colors");
      TranslationServices.T(_dimensionsGroupBox, "Size");
      _sizeEditor.Translate();
      TranslationServices.T(_groupBoxOptions, "Border");
      TranslationServices.T(_checkBoxShowBorder, "Show &border", 'b');
      TranslationServices.T(_borderColorLabel, "C&olor:", 'c');

      // title
      TranslationServices.T(_tabPageTextLabel, "Title");
      TranslationServices.T(_titleTextLabel, "Text:", 't');

      // labels
      TranslationServices.T(_tabPageOutput, "Labels");
      TranslationServices.T(_showLabelsCheckBox, "&Show labels", 's');

      TranslationServices.T(_okButton, "OK");
      TranslationServices.T(_cancelButton, "Cancel");

      _toolTip.SetToolTip(_resetTitleButton, TranslationProvider.Translate("Open Folder"));
      _toolTip.SetToolTip(_openFolderToolStripButton, TranslationProvider.Translate("Open Folder"));
      _toolTip.SetToolTip(_openFileToolStripButton, TranslationProvider.Translate("Open Image"));

      this.CenterFormToParent();
    }

    protected override void OnShown(EventArgs e)
    {
      ColorPalette palette;

      base.OnShown(e);

      palette = this.Palette;
      // Caps both counts at the number of colors.
      numericUpDownColumns.Maximum = palette.Count;
      numericUpDownRows.Maximum = palette.Count;

      // Falls back to defaults if the last used preset can't be selected, or if it was selected
      // but CommandBar_LoadPreset never assigned _config.
      if (!_commandBar.SelectPreset(PresetManager.LastUsedName) || _config == null)
      {
        this.LoadDefaults();
      }

      this.UpdateFilename();
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Restarting on every change means a burst of edits gives one render, when the timer next
    /// ticks.
    /// </summary>
    private void AutoRefresh_ValueChanged(object sender, EventArgs e)
    {
      _timer.Restart();
    }

    private void ButtonCancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void ColumnsNumericUpDown_ValueChanged(object sender, EventArgs e)
    {
      this.SetNumerics(numericUpDownColumns, numericUpDownRows);
    }

    /// <summary>
    /// Returns true only if the image was written; any failure is reported and gives false, and
    /// EndAction runs either way.
    /// </summary>
    private bool SaveFile()
    {
      bool result = false;

      try
      {
        string fileName = this.GetOutputFileName();

        this.BeginAction();

        ImageFile.Save(_image, fileName);
        MessageWindow.Show(TranslationProvider.TranslateFormat("Image saved to '{0}'.", fileName), MessageBoxIcon.Asterisk);
        // Stored under the same key CommandBar_RequestPresetManager uses for its preset manager.
        PresetManager.SaveLast("EditorExtensions.PreviewImage", _config);

        result = true;
      }
      catch (Exception ex)
      {
        MessageWindow.Show(ex, TranslationProvider.Translate("Error saving image."));
      }
      finally
      {
        this.EndAction();
      }

      return result;
    }

    private void ButtonBrowse_Click(object sender, EventArgs e)
    {
      const string defaultExtension = "png";

      string fileName = FileDialogHelpers.GetSaveFileName(_outputFileNameTextBox.Text, TranslationProvider.Translate("Save Preview Image"), FileFormat.GetSaveFilter<ImageFileFormat>(), defaultExtension);

      // An empty result, such as a cancelled dialog, leaves the current path untouched.
      if (!string.IsNullOrEmpty(fileName))
      {
        _outputFileNameTextBox.Text = fileName;
      }
    }

    private string GetOutputFileName()
    {
      // ValidateOptions, SaveFile and ButtonOpenFile_Click all use this one resolved path, built
      // from the text box and the palette's file name.
      return Cyotek.IO.Path.TryRootPath(_outputFileNameTextBox.Text, this.Palette.FileName);
    }

    /// <summary>
    /// Pushes _config into the controls; the change events this raises also restart the timer.
    /// </summary>
    private void LoadDefaultValues()
    {
      _spacingEditor.Value = _config.Spacing;
      _paddingEditor.Value = _config.Margins;
      _backgroundColorButton.Color = _config.BackgroundColor;
      _sizeEditor.Value = _config.SwatchSize;
      _sizeEditor.MaxiumumValueSize = new Size(short.MaxValue, short.MaxValue);
      _titleTextBox.Text = _config.Title;
      _titlePanel.Layout = _config.TitleLayout;
      _labelPanel.Layout = _config.LabelLayout;
      _showLabelsCheckBox.Checked = _config.ShowLabels;
      _checkBoxShowBorder.Checked = _config.ShowBorder;
      _borderColorButton.Color = _config.BorderColor;

      // Sets rows from the current column count before the column count is replaced.
      this.SetNumerics(numericUpDownColumns, numericUpDownRows);
      // Starts near a square grid, e.g. 16 colors gives 4 columns, and the column change handler
      // then sets rows to 16 / 4 = 4; 10 colors gives sqrt 3.16, so 3 columns and then 3 rows.
      numericUpDownColumns.Value = Convert.ToInt32(Math.Sqrt(this.Palette.Count));

      _timer.Restart();
    }

    private void DialogResultButton_Click(object sender, EventArgs e)
    {
      // Short-circuit: nothing is saved if validation fails.
      if (this.ValidateOptions() && this.SaveFile())
      {
        this.SaveWindowLayout();

        this.DialogResult = DialogResult.OK;
        this.Close();
      }
      else
      {
        // None keeps the dialog open so the user can correct the options.
        this.DialogResult = DialogResult.None;
      }
    }

    private void ButtonOpenFile_Click(object sender, EventArgs e)
    {
      string fileName = this.GetOutputFileName();

      if (string.IsNullOrEmpty(fileName))
      {
        // Beeps when there is no path to open.
        SystemSounds.Beep.Play();
      }
      else
      {
        WindowsExplorer.OpenFileInExplorer(fileName);
      }
    }

    private void CommandBar_LoadPreset(object sender, LoadPresetEventArgs e)
    {
      try
      {
        // Starts as cancelled, so the missing-file branch and any exception both report the load
        // as failed; it is cleared only after a successful load.
        e.Cancel = true;

        string path = e.Preset.FileName;

        if (!File.Exists(path))
        {
          MessageWindow.Show(TranslationProvider.TranslateFormat("Cannot load the preset '{0}'.", path), TranslationProvider.Translate("Open Configuration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        else
        {
          _config = PresetManager.LoadPreset<PreviewImageGeneratorConfigToken>(path);
          // Must come before LoadDefaultValues so the renderer and command bar already hold the
          // new token when the controls refresh.
          this.ApplyConfig();
          this.LoadDefaultValues();
          // The title is always reset to the palette's name, replacing any title stored in the
          // preset.
          this.SetTitleToDefault();

          e.Cancel = false;
        }
      }
      catch (Exception ex)
      {
        ServiceManager.Current.Application.ShowExceptionDialog(ex, TranslationProvider.Translate("Open Configuration"), TranslationProvider.Translate("Unexpected error opening the configuration file."));
      }
    }

    private void CommandBar_RequestPresetManager(object sender, EventArgs e)
    {
      // The preset manager is created only when the command bar asks for it.
      _commandBar.PresetManager = new PresetManager("EditorExtensions.PreviewImage", typeof(PreviewImageGeneratorConfigToken));
    }

    private void CommandBar_ResetToDefault(object sender, EventArgs e)
    {
      this.LoadDefaults();
    }

    private void UpdateFilename()
    {
      ColorPalette palette = this.Palette;

      if (!string.IsNullOrEmpty(palette.FileName))
      {
        // Only the name is kept, e.g. "warm.gpl" in any folder becomes "warm.png";
        // GetOutputFileName later combines it with the palette's path.
        _outputFileNameTextBox.Text = Path.ChangeExtension(Path.GetFileName(palette.FileName), ".png");
      }
    }

    private void OutputFilenameButton_Click(object sender, EventArgs e)
    {
      this.UpdateFilename();
    }

    private void SetTitleToDefault()
    {
      ColorPalette palette = this.Palette;

      if (!string.IsNullOrEmpty(palette.FileName))
      {
        // E.g. "warm.gpl" gives "warm"; a palette without a file name keeps the current title.
        _titleTextBox.Text = Path.GetFileNameWithoutExtension(palette.FileName);
      }
    }

    private void ResetTitleButton_Click(object sender, EventArgs e)
    {
      this.SetTitleToDefault();
    }

    private void LoadDefaults()
    {
      _config = new PreviewImageGeneratorConfigToken();

      this.ApplyConfig();
      this.LoadDefaultValues();
      this.SetTitleToDefault();
    }

    private void RowsNumericUpDown_ValueChanged(object sender, EventArgs e)
    {
      this.SetNumerics(numericUpDownRows, numericUpDownColumns);
    }

    private void ApplyConfig()
    {
      // Both share one instance, so values LoadImage writes into _config reach the renderer and
      // the command bar without reassignment.
      _renderer.Config = _config;
      _commandBar.Token = _config;
    }

    private void SetNumerics(NumericUpDown<int> source, NumericUpDown<int> target)
    {
      if (!_suspendNumericChanged)
      {
        _suspendNumericChanged = true;

        try
        {
          // Float division rounded by Convert.ToInt32, e.g. 16 colors with 5 columns gives 3.2, so
          // 3 rows; the source minimum of 1 rules out division by zero.
          target.Value = Convert.ToInt32((float)_palette.Count / (float)source.Value);
          _timer.Restart();
        }
        finally
        {
          _suspendNumericChanged = false;
        }
      }
    }

    private void LoadImage()
    {
      try
      {
        this.BeginAction();

        // Detaches the preview before the old bitmap is disposed, so the control never holds a
        // disposed image.
        image.OriginalImage = null;

        if (_image != null)
        {
          _image.Dispose();
          _image = null;
        }

        // The renderer reads only the config, so every control value is copied in before
        // rendering.
        _config.Rows = numericUpDownRows.Value;
        _config.Columns = numericUpDownColumns.Value;
        _config.Margins = _paddingEditor.Value;
        _config.Spacing = _spacingEditor.Value;
        _config.BackgroundColor = _backgroundColorButton.Color;
        _config.SwatchSize = _sizeEditor.Value;
        _config.Title = _titleTextBox.Text;
        _config.ShowLabels = _showLabelsCheckBox.Checked;
        _config.ShowBorder = _checkBoxShowBorder.Checked;
        _config.BorderColor = _borderColorButton.Color;

        _image = _renderer.CreateImage();

        if (_image != null)
        {
          image.OriginalImage = _image;
          // Shows the pixel size, e.g. "320×240".
          image.OriginalLabel = string.Format("{0}×{1}", _image.Width, _image.Height);
        }
      }
      catch (Exception ex)
      {
        MessageWindow.Show(ex, "Error generating image.");
      }
      finally
      {
        this.EndAction();
      }
    }

    private void PaletteEditor_PreviewUpdater_Tick(object sender, EventArgs e)
    {
      // Stopping first makes each burst of changes render once rather than on every interval.
      _timer.Stop();
      this.LoadImage();
    }

    private bool ValidateOptions()
    {
      bool result = false;

      string fileName = this.GetOutputFileName();

      if (string.IsNullOrEmpty(fileName))
      {
        MessageWindow.Show("You must specify a valid image path to save.", MessageBoxIcon.Exclamation);
      }
      else if (string.IsNullOrEmpty(Path.GetDirectoryName(fileName)))
      {
        MessageWindow.Show("The specified path seems to be invalid.", MessageBoxIcon.Exclamation);
      }
      else if (_image == null)
      {
        MessageWindow.Show("You must have a valid, non-empty preview image to save.", MessageBoxIcon.Exclamation);
      }
      else
      {
        result = true;
      }

      return result;
    }

    #endregion
  }
}
