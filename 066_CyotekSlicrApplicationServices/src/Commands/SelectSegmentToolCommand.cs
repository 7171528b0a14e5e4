/*
 * Command that switches the segment editor to its Select tool by passing the command name and
 * SegmentEditorTool.Select to the base class, along with text, tooltip and icon name.
 */
using Cyotek.Slicr.Ui;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  public class SelectSegmentToolCommand
    : SegmentEditorToolCommand
  {
    #region Constructors

    public SelectSegmentToolCommand()
      : base(Constants.ToolSelectSegmentCommandName, SegmentEditorTool.Select)
    {
      this.Text = Strings.ToolSelectSegmentCommandText;
      this.ToolTipText = Strings.ToolSelectSegmentCommandToolTipText;
      this.SmallImageName = Constants.ResourceTemplateSmall(Constants.ToolSelectSegmentCommandName);
    }

    #endregion
  }
}
