/*
 * Moves the active tool window into the document area as a tab. The command is disabled when the
 * active window is already docked there.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class DockActiveWindowAsTabbedDocumentCommand : WindowComponentCommand
  {
    #region  Constructors

    public DockActiveWindowAsTabbedDocumentCommand(IApplication application)
      : base(application, "DockActiveWindowAsTabbedDocumentCommand_Text", WindowType.Window)
    {
      this.Accelerator = 't';
    }

    #endregion

    #region  Properties

    protected override bool ShouldEnable
    {
      get
      {
        // Short-circuiting means ActiveWindow's DockState is only read after the base check has
        // passed.
        return base.ShouldEnable && this.Application.ActiveWindow.DockState != DockState.Document;
      }
    }

    #endregion

    #region  Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      IWindow window = this.Application.ActiveToolWindow;
      // ShouldEnable looks at ActiveWindow while this looks at ActiveToolWindow, so a null tool
      // window makes the command do nothing.
      if (window != null)
      {
        window.DockState = DockState.Document;
      }
    }

    #endregion
  }
}
