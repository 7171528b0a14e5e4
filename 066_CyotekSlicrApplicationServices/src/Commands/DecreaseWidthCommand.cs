/*
 * Shrinks the Segment exposed by the base command by one each time it runs, never taking it below
 * a size of one; the Vertical orientation is what the base is given for width changes.
 */
namespace Cyotek.Slicr.ApplicationServices.Commands
{
    public class DecreaseWidthCommand : SegmentCommand
    {
        #region Constructors

        public DecreaseWidthCommand()
            : base("DecreaseWidthCommand", SegmentOrientation.Vertical)
        {
            this.Text = "Decrease Width";
            this.SmallImageName = "Editor.ThouDec.png";
        }

        #endregion

        #region Methods

        public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
        {
            Segment segment;

            base.Execute(commandSource, arguments);

            segment = this.Segment;

            // One is the floor: a size of 2 becomes 1, while a size of 1 is left alone, so a
            // segment never reaches zero.
            if (segment.Size > 1)
            {
                segment.Size--;
            }
        }

        #endregion
    }
}
