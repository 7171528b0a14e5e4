/*
 * Alt+Right command that moves the selected segment one pixel right while its end point lies left
 * of the active project's right edge; any segment orientation is allowed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  public class NudgeRightCommand
    : SegmentCommand
  {
    #region Constructors

    public NudgeRightCommand()
      : base(Constants.NudgeRightCommandName, SegmentOrientation.None)
    {
      this.Text = Strings.NudgeRightCommandText;
      this.SmallImageName = Constants.ResourceTemplateSmall(Constants.NudgeRightCommandName);
      this.ShortcutKeys = Keys.Alt | Keys.Right;
    }

    #endregion

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      Segment segment = this.Segment;
      SlicrProject project = Application.ActiveProject;
      // The end point is tested, not the start, so the whole segment stays within the project
      // width.
      Point point = segment.EndLocation;

      // With width 200, an end X of 199 lets the move happen and an end X of 200 leaves the
      // segment where it is.
      if (point.X < project.Size.Width)
      {
        segment.Location = new Point(segment.Location.X + 1, segment.Location.Y);
      }
    }

    #endregion
  }
}
