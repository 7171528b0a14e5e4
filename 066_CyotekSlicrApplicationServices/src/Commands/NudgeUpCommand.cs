/*
 * Alt+Up command that moves the selected segment one pixel up and stops when its start Y reaches
 * zero; segments of any orientation can be moved.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  public class NudgeUpCommand
    : SegmentCommand
  {
    #region Constructors

    public NudgeUpCommand()
      : base(Constants.NudgeUpCommandName, SegmentOrientation.None)
    {
      this.Text = Strings.NudgeUpCommandText;
      this.SmallImageName = Constants.ResourceTemplateSmall(Constants.NudgeUpCommandName);
      this.ShortcutKeys = Keys.Alt | Keys.Up;
    }

    #endregion

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      Segment segment = this.Segment;
      Point point = segment.Location;

      // Only the start point matters here: Y of 1 moves to 0, and at 0 the command does nothing.
      if (point.Y > 0)
      {
        segment.Location = new Point(segment.Location.X, segment.Location.Y - 1);
      }
    }

    #endregion
  }
}
