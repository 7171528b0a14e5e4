/*
 * Alt+Down command that moves the selected segment one pixel down, but only while the segment's
 * end point is still above the bottom edge of the active project.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  public class NudgeDownCommand
    : SegmentCommand
  {
    #region Constructors

    public NudgeDownCommand()
      : base(Constants.NudgeDownCommandName, SegmentOrientation.None)
    {
      this.Text = Strings.NudgeDownCommandText;
      this.SmallImageName = Constants.ResourceTemplateSmall(Constants.NudgeDownCommandName);
      this.ShortcutKeys = Keys.Alt | Keys.Down;
    }

    #endregion

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // Assumes a segment is selected, since SegmentCommand enables the command only in that case.
      Segment segment = this.Segment;
      SlicrProject project = Application.ActiveProject;
      Point point = segment.EndLocation;

      // The test uses the end point, not the start, against the project height: with height 100,
      // an end Y of 99 lets the move happen and an end Y of 100 does not.
      if (point.Y < project.Size.Height)
      {
        segment.Location = new Point(segment.Location.X, segment.Location.Y + 1);
      }
    }

    #endregion
  }
}
