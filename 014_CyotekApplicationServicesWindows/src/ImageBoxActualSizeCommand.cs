/*
 * Command that runs the base command's execution step and then resets the wrapped image box to
 * actual size. It is bound to Ctrl+0 with accelerator 'a'.
 */
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class ImageBoxActualSizeCommand : ImageBoxCommand
  {
    #region Constructors

    public ImageBoxActualSizeCommand(ImageBox imageBox)
      : base(nameof (ImageBoxActualSizeCommand), imageBox)
    {
      this.Text = nameof (Text);
      this.SmallImageName = "ZoomNormal";
      this.Accelerator = 'a';
      this.ShortcutKeys = Keys.D0 | Keys.Control;
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      // The base step runs first, and the image box call follows it.
      base.Execute(commandSource, arguments);
      this.ImageBox.ActualSize();
    }

    #endregion
  }
}
