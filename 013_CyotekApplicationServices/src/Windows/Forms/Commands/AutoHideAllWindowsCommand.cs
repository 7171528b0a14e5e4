/*
 * Sets each application window to the auto-hide version of its current dock state, leaving any
 * window whose conversion yields Unknown unchanged.
 */
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class AutoHideAllWindowsCommand : Command
  {
    #region | Constructors |

    public AutoHideAllWindowsCommand(IApplication application)
      : base(application, Constants.AutoHideAllCommand)
    {
      this.Accelerator = 'u';
    }

    #endregion

    #region | Public Methods |

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      foreach (IWindow window in this.Application.Windows)
      {
        DockState autoHideState;

        autoHideState = window.DockState.ToAutoHide();

        // An Unknown result is never assigned, so those windows keep their current dock state.
        if (autoHideState != DockState.Unknown)
        {
          window.DockState = autoHideState;
        }
      }
    }
    #endregion
  }
}
