/*
 * Renders the palette held by the service manager into a bitmap with PreviewImageRenderer, using
 * settings from the preset manager, and copies that bitmap to the clipboard. When no bitmap comes
 * back, an information message is shown instead. Any exception from loading, rendering or copying
 * is caught and shown in the application's exception dialog rather than leaving Execute.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.ResourceManager;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.Extensions.PreviewImage
{
  [Localizable(true), AutoLoad]
  public sealed class CopyPreviewImageCommand : CommandBase
  {
    public CopyPreviewImageCommand()
      : base("preview.copy-image")
    {
      this.Accelerator = 'w';
      this.SmallImageName = "clipboard-image.png";
    }

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      try
      {
        PreviewImageGeneratorConfigToken preset;
        Bitmap image;
        ColorPalette palette;

        preset = PresetManager.TryLoadPreset("", () => new PreviewImageGeneratorConfigToken());
        palette = ServiceManager.Current.GetService<ColorPalette>();

        // The bitmap is disposed when the block ends, after the clipboard copy has returned.
        using (image = new PreviewImageRenderer { Palette = palette, Config = preset }.CreateImage())
        {
          // A using statement accepts a null resource, so this check alone tells a rendered image
          // from a missing one.
          if (image != null)
          {
            ClipboardHelpers.CopyImage(image);
          }
          else
          {
            MessageWindow.Show(TranslationProvider.Translate("message-image-not-created"), MessageBoxIcon.Information);
          }
        }
      }
      catch (Exception ex)
      {
        base.Application.ShowExceptionDialog(ex, "There was an error generating the palette image", "Color Palette Editor");
      }
    }
  }
}
