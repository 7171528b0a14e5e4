/*
 * Base for commands that make one SegmentEditorTool the application's active tool and mark
 * themselves Selected whenever that tool is the active one, tracking ActiveToolChanged.
 */
using Cyotek.ApplicationServices;
using Cyotek.Slicr.Ui;
using EventArgs = System.EventArgs;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  public abstract class SegmentEditorToolCommand : SlicrCommand
  {
    #region Instance Members

    private SegmentEditorTool _tool;

    protected SegmentEditorToolCommand(string name, SegmentEditorTool tool)
      : base(name)
    {
      this.Tool = tool;
    }

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      this.Application.ActiveTool = this.Tool;
    }

    protected override void OnInitialize(StartupMode initializationMode)
    {
      base.OnInitialize(initializationMode);

      this.Application.ActiveToolChanged += this.ActiveToolChanged_Handler;

      // Syncs Selected once at startup, before any change event fires; the handler ignores both
      // null arguments.
      this.ActiveToolChanged_Handler(null, null);
    }

    protected SegmentEditorTool Tool
    {
      get => _tool;
      set => _tool = value;
    }

    private void ActiveToolChanged_Handler(object sender, EventArgs e)
    {
      this.Selected = this.Application.ActiveTool == this.Tool;
    }

    #endregion
  }
}
