/*
 * Counts the colors in a frame, taken from the first argument or else the selected frame. The
 * total is reported in a message box, or a message says that no frame is selected.
 */
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ViewImageColorCountCommand : AnimatorFrameCommand
  {
    public ViewImageColorCountCommand(IApplication application)
  : base(application, "ImageColorCount")
    {
      this.Accelerator = 'u';
    }

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      IAnimationFrame frame;

      base.Execute(commandSource, arguments);

      frame = arguments.Length == 0 ? this.Document.SelectedFrame : (IAnimationFrame)arguments[0];

      if (frame == null)
        MessageWindow.Show("No frames selected", "Calculate Frame Color Count", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      else
      {
        int count;

        // Frames deeper than 8 bits count colors from raw pixel data. Frames of 8 bits or fewer
        // count distinct palette indexes, so indexes 0, 3, 3, 7 give 3, even if two indexes share
        // a color.
        count = frame.ColorDepth > Drawing.ColorDepth.Depth8Bit ? frame.RawPixelData.ColorCount()
                  : frame.IndexedPixelData.Distinct().Count();

        // The n0 format adds group separators without decimals, for example 1234 becomes "1,234"
        // under an English culture.
        MessageWindow.Show(string.Format("The color count is {0:n0}.", count), "Calculate Frame Color Count", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
    }
  }
}
