#region Using Directives

using Cyotek.ApplicationServices;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;

#endregion

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  /// <summary>
  /// Provides a command for saving the selected slice
  /// </summary>
  public class SaveSelectedSliceCommand : SlicrSelectionCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SaveSelectedSliceCommand"/> class.
    /// </summary>
    public SaveSelectedSliceCommand()
      : base("saveslice")
    {
      this.Text = "&Save Slice As...";
      this.SmallImageName = "save.png";
    }

    #endregion

    #region Overridden members

    /// <summary>
    /// Called when the command has been executed
    /// </summary>
    /// <param name="commandSource">The source that caused the command to be executed</param>
    /// <param name="arguments">An optional array of arguments specific to the command.</param>
    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      string fileName;

      base.Execute(commandSource, arguments);

      // The dialog starts at the slice's last saved file name, and only PNG is offered as a
      // filter.
      fileName = FileDialogHelpers.GetSaveFileName(this.Slice.LastSavedFileName, "Save Slice As", "All Files", "PNG images|*.png");

      if (!string.IsNullOrEmpty(fileName))
      {
        OutputOptions options;

        options = new OutputOptions();

        options.FileName = fileName;
        // The format comes from the chosen file's extension, with Unknown as the fallback.
        options.ImageFormat = ImageFormat.GetFormatFromFileName(fileName, SliceImageFormat.Unknown);

        try
        {
          // Export failures are shown to the user instead of being rethrown from the command.
          this.Project.ExportSlice(this.Slice, options);
        }
        catch (System.Exception exception)
        {
          ExceptionManager.ProcessUserException(exception, "Unable to save slice", "There was a problem saving the slice.");
        }
      }
    }

    #endregion
  }
}
