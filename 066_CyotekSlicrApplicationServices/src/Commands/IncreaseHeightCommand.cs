/*
 * Grows the Segment exposed by the base command by one on each run, but only while its far edge
 * still lies inside the active project's height.
 */
using System.Drawing;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
    public class IncreaseHeightCommand : SegmentCommand
    {
        #region Constructors

        public IncreaseHeightCommand()
            : base("IncreaseHeightCommand", SegmentOrientation.Horizontal)
        {
            this.Text = "Increase Height";
            this.SmallImageName = "Editor.HunInc.png";
        }

        #endregion

        #region Methods

        public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
        {
            Segment segment;

            base.Execute(commandSource, arguments);

            segment = this.Segment;

            // It grows only while Location.Y + Size is below the height: with a height of 100 and
            // Y at 90, a size of 9 grows to 10, and then it stops because 90 + 10 = 100.
            if(segment.Location.Y + segment.Size < Application.ActiveProject.Size.Height)
            {
                segment.Size++;
            }
        }

        #endregion
    }
}
