using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  /// <summary>
  /// Command to toggle the auto-hide state of the active tool window
  /// </summary>
  [AutoRegister]
  public class AutoHideActiveWindowCommand : WindowComponentCommand
  {
    #region | Constructors |

    /// <summary>
    /// Initializes a new instance of the <see cref="AutoHideActiveWindowCommand" /> class.
    /// </summary>
    /// <param name="application">The application.</param>
    public AutoHideActiveWindowCommand(IApplication application)
      : base(application, Constants.AutoHideActiveWindow, WindowType.ToolWindow)
    {
      this.Accelerator = 'a';
    }

    #endregion

    #region | Protected Properties |

    /// <summary>
    /// Gets a value indicating whether the command should be enabled.
    /// </summary>
    /// <value></value>
    protected override bool ShouldEnable
    {
      get
      {
        bool result;

        // ActiveToolWindow is used without a null check here, while Execute does check it.
        // Floating windows cannot be auto-hidden, so they disable the command.
        result = base.ShouldEnable && !this.Application.ActiveToolWindow.IsFloating;

        return result;
      }
    }

    #endregion

    #region | Public Methods |

    /// <summary>
    /// Executes the command
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="arguments">The arguments.</param>
    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      IWindow window;

      window = this.Application.ActiveToolWindow;

      // No active tool window means nothing is changed.
      if (window != null)
      {
        // The converted dock state is assigned as is, without the Unknown check made in
        // AutoHideAllWindowsCommand.
        window.DockState = window.DockState.ToAutoHide();
      }
    }

    #endregion
  }
}
