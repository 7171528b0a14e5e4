/*
 * Base for commands that adjust the selected swatch in HSL space. A subclass changes an HslColor
 * in Increment. Execute builds a working HSL copy of the selected colour, and Process writes it
 * back to the palette only if Increment changed it.
 */
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using HslColor = Cyotek.Drawing.HslColor;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public abstract class IncrementCommand : SwatchCommand
  {
    #region Constructors

    protected IncrementCommand(string name)
      : base(name)
    {
    }

    #endregion

    #region Methods

    protected abstract void Increment(HslColor hsl);

    protected sealed override void Execute(ColorPalette palette, int index)
    {
      ColorEntry color;
      IPaletteEditorApplication application;

      application = this.Application;
      color = application.SelectedColor;

      if (color is HslColor hsl)
      {
        // The value is cloned so that Increment changes a copy and never the application's
        // selected colour object.
        this.Process(palette, index, (HslColor)hsl.Clone());
      }
      else if (color is Rgb8Color rgb)
      {
        this.Process(palette, index, HslColor.FromArgb(rgb));
      }
      else if (color is Rgba8Color rgba)
      {
        this.Process(palette, index, HslColor.FromArgb(rgba));
      }
      else if (MessageWindow.Confirm(TranslationProvider.Translate("Convert_to_HSL_Description"), TranslationProvider.Translate("Convert_to_HSL_Title")))
      {
        this.Process(palette, index, HslColor.FromArgb(application.SelectedColor.ToRgb8Color()));
      }
    }

    private void Process(ColorPalette palette, int index, HslColor hsl)
    {
      HslColor tempColor;

      tempColor = (HslColor)hsl.Clone();

      this.Increment(hsl);

      // When the value is already at its limit (for example, lightening when L is 1), Increment
      // leaves it unchanged and the palette is not touched.
      if (!tempColor.Equals(hsl))
      {
        palette.ReplaceColor(index, hsl, TranslationProvider.Translate(this.Name));
      }
    }

    #endregion
  }
}
