/*
 * Grows the Segment exposed by the base command by one on each run, but only while its far edge
 * still lies inside the active project's width.
 */
using System.Drawing;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
    public class IncreaseWidthCommand : SegmentCommand
    {
        #region Constructors

        public IncreaseWidthCommand()
            : base("IncreaseWidthCommand", SegmentOrientation.Vertical)
        {
            this.Text = "Increase Width";
            this.SmallImageName = "Editor.ThouInc.png";
        }

        #endregion

        #region Methods

        public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
        {
            Segment segment;

            base.Execute(commandSource, arguments);

            segment = this.Segment;

            // It grows only while Location.X + Size is below the width: with a width of 200 and X
            // at 150, a size of 49 grows to 50, and then it stops because 150 + 50 = 200.
            if(segment.Location.X + segment.Size < Application.ActiveProject.Size.Width)
            {
                segment.Size++;
            }
        }

        #endregion
    }
}
