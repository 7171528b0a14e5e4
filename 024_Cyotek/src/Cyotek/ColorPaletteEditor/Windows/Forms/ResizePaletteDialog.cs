/*
 * Lets the user pick a new entry count and fill color for a palette, previews the result, and
 * resizes the palette in place when OK is confirmed. The constructor taking a palette and settings
 * must be used, because OnLoad reads Palette.Count and Settings. Each change to the count or the
 * color rebuilds the preview from a resized copy, so the palette itself is only altered by OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  public partial class ResizePaletteDialog : Dialog
  {
    #region Constructors

    public ResizePaletteDialog()
    {
      this.InitializeComponent();
    }

    public ResizePaletteDialog(ColorPalette palette, IPaletteEditorSettings settings)
      : this()
    {
      this.Palette = palette;
      this.Settings = settings;
      // The color picker ignores alpha whenever the settings disable alpha editing.
      _backgroundColorButton.IgnoreAlphaChannel = !(settings.EnableAlphaEditing);
    }

    #endregion Constructors

    #region Methods

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // The count starts at the palette's current size.
      _entryCountUpDown.SetUnsafeValue(this.Palette.Count);

      PeColorGrid.SetupColorGrid(_previewColorGrid, this.Settings);

      TranslationServices.T(this, Resources.Strings.ResizePaletteDialog_Title);
      TranslationServices.T(_optionsGroupBox, Resources.Strings.Common_GroupBoxHeader_Options);
      TranslationServices.T(_entryCountLabel, Resources.Strings.ResizePaletteDialog_EntryCountLabel, 'n');
      TranslationServices.T(_backgroundColorLabel, Resources.Strings.ResizePaletteDialog_BackgroundColorLabel, 'd');
      TranslationServices.T(_previewGroupBox, Resources.Strings.Common_GroupBoxHeader_Preview);
      TranslationServices.T(_okButton, Resources.Strings.Common_OKButton);
      TranslationServices.T(_cancelButton, Resources.Strings.Common_Cancel);

      // Lays the options out again, because translation may have changed the label texts and their
      // widths.
      _optionsFlowLayoutPanel.PerformLayout();
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void ButtonBoxColor_ColorChanged(Object sender, EventArgs e)
    {
      this.UpdatePreview();
    }

    private void OkButton_Click(Object sender, EventArgs e)
    {
      try
      {
        Boolean confirmed;

        // An empty count box only shows a warning, and the dialog stays open.
        if (!_entryCountUpDown.HasValue)
        {
          Cyotek.Windows.Forms.MessageWindow.Show(Resources.Strings.Messages_ResizePaletteDialog_NoColorCount, this.Text, MessageBoxIcon.Warning);
        }
        else
        {
          Int32 newSize;
          int oldSize;

          newSize = _entryCountUpDown.Value;
          oldSize = this.Palette.Count;

          // Growing needs no prompt. An equal or smaller count, for example 16 to 16 or 16 to 8,
          // asks the user first.
          if (newSize > oldSize)
          {
            confirmed = true;
          }
          else
          {
            confirmed = Cyotek.Windows.Forms.MessageWindow.Confirm(Resources.Strings.Messages_ResizePaletteDialog_EntryCountLargerQuestion, this.Text);
          }

          if (confirmed)
          {
            this.BeginAction();
            // Applies the resize to the palette passed to the constructor.
            this.Palette.Resize(_entryCountUpDown.Value, _backgroundColorButton.Color);
            this.DialogResult = DialogResult.OK;
            this.Close();
          }
        }
      }
      catch (Exception ex)
      {
        // Any failure is shown to the user, and the dialog stays open.
        Cyotek.Windows.Forms.MessageWindow.Show(ex);
      }
      finally
      {
        this.EndAction();
      }
    }

    private void NumericUpDown1_ValueChanged(Object sender, EventArgs e)
    {
      this.UpdatePreview();
    }

    private void UpdatePreview()
    {
      try
      {
        ColorPalette newPalette;

        this.BeginAction();

        // Resizes a clone, so previewing never alters the palette before OK.
        newPalette = this.Palette.Clone();
        newPalette.Resize((Int32)_entryCountUpDown.Value, _backgroundColorButton.Color);
        _previewColorGrid.Colors = newPalette.Palette;
      }
      catch (Exception ex)
      {
        Cyotek.Windows.Forms.MessageWindow.Show(ex);
      }
      finally
      {
        this.EndAction();
      }
    }

    #endregion Methods
  }
}
