/*
 * Shrinks the Segment exposed by the base command by one each time it runs, never taking it below
 * a size of one; the Horizontal orientation is what the base is given for height changes.
 */
namespace Cyotek.Slicr.ApplicationServices.Commands
{
    public class DecreaseHeightCommand : SegmentCommand
    {
        #region Constructors

        public DecreaseHeightCommand()
            : base("DecreaseHeightCommand", SegmentOrientation.Horizontal)
        {
            this.Text = "Decrease Height";
            this.SmallImageName = "Editor.HunDec.png";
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
