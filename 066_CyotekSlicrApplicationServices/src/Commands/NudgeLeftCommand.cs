/*
 * Alt+Left command that moves the selected segment one pixel left and never takes its start X
 * below zero; orientation is not limited, so any selected segment can move.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  public class NudgeLeftCommand
    : SegmentCommand
  {
    #region Constructors

    public NudgeLeftCommand()
      : base(Constants.NudgeLeftCommandName, SegmentOrientation.None)
    {
      this.Text = Strings.NudgeLeftCommandText;
      this.SmallImageName = Constants.ResourceTemplateSmall(Constants.NudgeLeftCommandName);
      this.ShortcutKeys = Keys.Alt | Keys.Left;
    }

    #endregion

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      Segment segment = this.Segment;
      Point point = segment.Location;

      // The start X bounds the move: X of 1 moves to 0, and at 0 nothing changes, so the location
      // never goes negative.
      if (point.X > 0)
      {
        segment.Location = new Point(segment.Location.X - 1, segment.Location.Y);
      }
    }

    #endregion
  }
}
