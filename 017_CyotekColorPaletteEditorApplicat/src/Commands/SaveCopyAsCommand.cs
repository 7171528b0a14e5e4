/*
 * Asks for a file name, starting from the current palette's file name, and writes the current
 * palette there with the serializer that matches the chosen filter. Save errors are reported in an
 * exception dialog rather than thrown.
 */
using System;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ColorPaletteEditor.Serialization;
using Cyotek.Drawing;
using Cyotek.IO;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  [AutoLoad]
  public class SaveCopyAsCommand : FileCommand
  {
    #region Constructors

    public SaveCopyAsCommand()
      : base("&SaveCopyAs", null, null, null)
    {
      this.Text = "Save Palette Copy As...";
      this.Accelerator = 'y';
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      string fileName;

      fileName = this.GetSaveFileName(this.Application.FileName);

      if (!string.IsNullOrEmpty(fileName))
      {
        this.OnFileSelected(fileName, this.FilterIndex);
      }

      // The filter choice resets to the first entry after every attempt, whether or not a file was
      // chosen.
      this.FilterIndex = 1;
    }

    /// <inheritdoc />
    protected override void OnFileSelected(string fileName, int filterIndex)
    {
      IPaletteEditorApplication app;

      app = (IPaletteEditorApplication)this.Application;
      base.OnFileSelected(fileName, filterIndex);

      try
      {
        AppSettings settings;
        ColorContainerSerializer serializer;

        settings = app.Settings;
        // Filter indexes start at 1, so filter 2 selects the writable provider at position 1.
        serializer = SerializationManager.WritableProviders[filterIndex - 1];

        // The backup count passed is zero when backups are turned off, and the configured maximum
        // otherwise.
        TempFile.SaveFile(fileName, f => serializer.Serialize(f, app.Palette.Palette), settings.SaveBackups ? settings.MaximumBackups : 0);
      }
      catch (Exception ex)
      {
        app.ShowExceptionDialog(ex, "Save Palette As Error", "An error occurred while saving the palette file:");
      }
    }

    #endregion
  }
}
