/*
 * Inverts one swatch at a given index. RGB 8 colours are inverted at once. Any other type asks for
 * confirmation first, because it is converted. Either way the swatch is replaced with an
 * Rgba8Color, and the translated title is passed as the change description.
 */
using Cyotek.Windows.Forms;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  /// <summary>
  /// Provides a Command to invert the selected Swatches.
  /// </summary>
  public class InvertSwatchCommand : SwatchCommand
  {
    #region Constructors

    public InvertSwatchCommand()
      : base("Invert_Colors")
    {
      this.ShortcutKeys = System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift;
      this.Accelerator = 'i';
      this.SmallImageName = "Invert16.png";
    }

    #endregion
    #region Methods

    protected override void Execute(ColorPalette palette, int index)
    {
      ColorEntry color;
      string title;
      Rgb8Color? colorTemp;

      title = TranslationProvider.Translate("Invert_Colors_Title");
      color = palette[index];
      // The "as" cast gives null for any type other than Rgb8Color, and that null sends the swatch
      // to the confirmation branch.
      colorTemp = color as Rgb8Color;
      if (colorTemp != null)
      {
#pragma warning disable CS8602
        palette.ReplaceColor(index, new Rgba8Color(colorTemp.Name, colorTemp.ToColor().Invert()), title);
#pragma warning restore CS8602
      }
      else
      {
        // If the user declines, the swatch is left unchanged.
        if (MessageWindow.Confirm(TranslationProvider.Translate("Invert_Colors_Description"), title))
        {
          palette.ReplaceColor(index, new Rgba8Color(color.Name, color.ToColor().Invert()), title);
        }
      }
    }

    #endregion
  }
}
