/*
 * Save command that, once a file is chosen, sets the palette's serializer to the writable provider
 * matching the selected filter.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ColorPaletteEditor.Serialization;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  [AutoLoad]
  public class SavePaletteCommand : SaveFileCommand
  {
    public SavePaletteCommand()
      : base("File_Save_Palette")
    {
      this.SmallImageName = "Actions.Save-Document.svg";
    }

    protected override void OnFileSelected(string fileName, int filterIndex)
    {
      base.OnFileSelected(fileName, filterIndex);

      IPaletteEditorApplication application;

      application = (IPaletteEditorApplication)this.Application;
      // Filter indexes are one-based, so filter 1 maps to provider 0; this sets Serializer itself
      // rather than PendingSerializer.
      application.Palette.Serializer = SerializationManager.WritableProviders[filterIndex - 1];
    }
  }
}
