/*
 * Returns the active tool window to a docked position. The command is enabled when the base check
 * passes and either the active window is floating or the active tool window currently sits in the
 * document area. In every other case it stays disabled.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class DockActiveWindowCommand : WindowComponentCommand
  {
    #region  Constructors

    public DockActiveWindowCommand(IApplication application)
      : base(application, "DockActiveWindowCommand_Text", WindowType.Window)
    {
      this.Accelerator = 'k';
    }

    #endregion

    #region  Properties

    protected override bool ShouldEnable
    {
      get
      {
        bool result;

        result = base.ShouldEnable;
        if (result)
        {
          // A floating window enables the command even if ActiveToolWindow is null, and in that
          // case Execute does nothing.
          if (this.Application.ActiveWindow.IsFloating)
          {
            return true;
          }

          // A tool window docked anywhere other than the document area leaves the command
          // disabled.
          if (this.Application.ActiveToolWindow != null)
          {
            return this.Application.ActiveToolWindow.DockState == DockState.Document;
          }

          result = false;
        }

        return result;
      }
    }

    #endregion

    #region  Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      IWindow window = this.Application.ActiveToolWindow;
      if (window != null)
      {
        window.Dock();
      }
    }

    #endregion
  }
}
