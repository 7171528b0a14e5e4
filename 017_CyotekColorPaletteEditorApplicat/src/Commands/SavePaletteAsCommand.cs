/*
 * Save-as command that keeps the file dialog's filter in step with the palette's serializer:
 * Execute preselects the filter for the current or pending serializer, and OnFileSelected stores
 * the chosen writable provider as pending.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ColorPaletteEditor.Serialization;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  [AutoLoad]
  public class SavePaletteAsCommand : SaveFileAsCommand
  {
    #region Public Constructors

    public SavePaletteAsCommand()
      : base("File_Save_Palette_As")
    {
    }

    #endregion

    #region Public Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      IPaletteEditorApplication paletteEditorApplication;
      ColorContainerSerializer serializer;
      int index;

      paletteEditorApplication = (IPaletteEditorApplication)this.Application;
      // A committed serializer takes precedence over a pending one.
      serializer = paletteEditorApplication.Palette.Serializer ?? paletteEditorApplication.Palette.PendingSerializer;
      if (serializer != null)
      {
        index = SerializationManager.WritableProviders.IndexOf(serializer);
        if (index != -1)
        {
          // Filters are one-based while providers are zero-based, so provider 0 becomes filter 1;
          // an unlisted serializer leaves FilterIndex as it was.
          this.FilterIndex = index + 1;
        }
      }

      base.Execute(commandSource, arguments);
    }

    #endregion

    #region Protected Methods

    protected override void OnFileSelected(string fileName, int filterIndex)
    {
      base.OnFileSelected(fileName, filterIndex);

      IPaletteEditorApplication application;

      application = (IPaletteEditorApplication)this.Application;
      // Reverses that mapping, so filter 2 picks provider 1.
      application.Palette.PendingSerializer = SerializationManager.WritableProviders[filterIndex - 1];
    }

    #endregion
  }
}
