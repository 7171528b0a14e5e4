/*
 * Opens the properties dialog for the current segment, or for the current slice when no segment is
 * current; when neither is set, nothing opens.
 */
using Cyotek.Slicr.Ui;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
    public class SelectedItemPropertiesCommand : SlicrSelectionCommand
    {
        public SelectedItemPropertiesCommand()
            : base("SelectedItemPropertiesCommand")
        {
            this.Text = "Properties...";
            this.SmallImageName = "Menus.SelectedProperties.png";
        }

        public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
        {
            base.Execute(commandSource, arguments);

            // The segment is checked first, so it wins when both a segment and a slice are
            // current.
            if (this.Segment != null)
            {
                SegmentPropertiesDialog.ShowProperties(this.Segment);
            }
            else if (this.Slice != null)
            {
                SlicePropertiesDialog.ShowProperties(this.Slice);
            }
        }
    }
}
