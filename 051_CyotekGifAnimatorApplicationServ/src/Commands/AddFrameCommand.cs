using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Drawing.Imaging;
using Cyotek.GifAnimator.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  /// <summary>
  /// Provides commands for use by the UI.
  /// </summary>
  public class AddFrameCommand : AnimatorCommand
  {
    #region  Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AddFrameCommand"/> class.
    /// </summary>
    /// <param name="application">The owning application.</param>
    public AddFrameCommand(IApplication application) : base(application, "Add Frame...")
    {
      this.Accelerator = 'a';
      this.ShortcutKeys = Keys.Alt | Keys.Shift | Keys.A;
      this.SmallImageName = "Images/Add16.png";
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Executes the command logic.
    /// </summary>
    /// <param name="commandSource">The source of the command.</param>
    /// <param name="arguments">The arguments.</param>
    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      // Runs the base command logic before any file names are gathered.
      base.Execute(commandSource, arguments);

      string[] fileNames;

      // File names passed by the caller skip the open dialog. Either one string array, or each
      // argument as a single name.
      if (arguments != null && arguments.Length > 0)
      {
        if (arguments[0] is string[])
        {
          fileNames = (string[])arguments[0];
        }
        else
        {
          // Every argument must be a string, or the cast throws.
          fileNames = arguments.Cast<string>().ToArray();
        }
      }
      else
      {
        fileNames = FileDialogHelpers.GetOpenFileNames("Select Images To Add", FileFormat.GetOpenFilter<ImageFileFormat>(), FileFormat.GetExtension(ImageFileFormat.Gif));
      }

      // An empty selection, such as a cancelled dialog, adds nothing.
      if (fileNames.Length != 0)
      {
        // calculate where exactly in the list the frames should be added
        int insertionIndex;

        if (this.Document.SelectedFrame != null)
        {
          // The new frames take the selected frame's index, so they land before it. For example,
          // with frame 2 selected, imports start at index 2.
          insertionIndex = this.Animation.Frames.IndexOf(this.Document.SelectedFrame);
        }
        else
        {
          // insert at end
          insertionIndex = this.Animation.Frames.Count;
        }

        // The import uses the application settings for the added frames.
        AnimationUtilities.ImportImages(this.Animation, fileNames, insertionIndex, this.Settings);
      }
    }

    #endregion
  }
}
