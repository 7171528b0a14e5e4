/*
 * Command that switches the segment editor to its Draw tool; the base class takes the command name
 * and tool, and the constructor sets the display text, tooltip and icon name.
 */
using Cyotek.Slicr.Ui;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  public class DrawSegmentToolCommand
    : SegmentEditorToolCommand
  {
    #region Constructors

    public DrawSegmentToolCommand()
      : base(Constants.ToolDrawSegmentCommandName, SegmentEditorTool.Draw)
    {
      this.Text = Strings.ToolDrawSegmentCommandText;
      this.ToolTipText = Strings.ToolDrawSegmentCommandToolTipText;
      this.SmallImageName = Constants.ResourceTemplateSmall(Constants.ToolDrawSegmentCommandName);
    }

    #endregion
  }
}
