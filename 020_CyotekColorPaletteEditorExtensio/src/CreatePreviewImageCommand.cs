/*
 * Opens a PreviewImageDialog for the palette held by the service manager, owned by the main form,
 * or shows an information message when that palette has no colors.
 */
using System.Windows.Forms;
using Cyotek;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.Extensions.PreviewImage
{
  [Localizable(true), AutoLoad]
  public sealed class CreatePreviewImageCommand : CommandBase
  {
    public CreatePreviewImageCommand()
      : base("preview.create-image")
    {
      this.Accelerator = 'g';
      this.SmallImageName = "color-palette-image.png";
    }

    public override void Execute(CommandSource source, params object[] arguments)
    {
      ColorPalette palette;

      base.Execute(source, arguments);
      
      palette = ServiceManager.Current.GetService<ColorPalette>();

      // An empty palette never reaches the dialog.
      if (palette.Count != 0)
      {
        PreviewImageDialog childWindow;

        // The dialog is disposed once Run returns.
        using (childWindow = new PreviewImageDialog(palette))
        {
          childWindow.Run(base.Application.MainForm);
        }
      }
      else
      {
        MessageWindow.Show(TranslationProvider.Translate("preview.there-are-no-colors"), MessageBoxIcon.Information);
      }
    }
  }
}
