/*
 * Defines the command that switches the segment editor to its DrawRectangle tool, giving the base
 * tool command its name, caption, tooltip and image.
 */
using Cyotek.Slicr.Ui;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
    public class DrawRectangleToolCommand : SegmentEditorToolCommand
    {
        public DrawRectangleToolCommand()
            : base("DrawRectangleToolCommand", SegmentEditorTool.DrawRectangle)
        {
            this.Text = "Draw Rectangle";
            this.ToolTipText = "Selects the Draw Rectangle tool";
            this.SmallImageName = "Editor.DrawRectangle.png";
        }
    }
}
