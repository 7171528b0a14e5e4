using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  /// <summary>
  /// Base class for commands that work on the file path of the active window
  /// </summary>
  [AutoRegister]
  public abstract class ActiveWindowPathCommand : WindowComponentCommand
  {
    #region | Constructors |

    /// <summary>
    /// Initializes a new instance of the <see cref="ActiveWindowPathCommand"/> class.
    /// </summary>
    /// <param name="application">The application.</param>
    /// <param name="name">The name.</param>
    protected ActiveWindowPathCommand(IApplication application, string name)
      : base(application, name, WindowType.Document | WindowType.ToolWindow)
    {
    }

    #endregion

    #region | Properties |

    /// <summary>
    /// Gets a value indicating whether the command should be enabled.
    /// </summary>
    /// <value></value>
    protected override bool ShouldEnable
    {
      get
      {
        IPathEntity pathEntity;

        pathEntity = this.Application.ActiveWindow as IPathEntity;

        // Enabled only when the active window exposes a non-empty FullPath; Execute checks again
        // because this state may be out of date by the time it runs.
        return !(pathEntity == null || string.IsNullOrEmpty(pathEntity.FullPath));
      }
    }

    #endregion

    #region | Protected Methods |

    /// <summary>
    /// Executes the action with the specified path.
    /// </summary>
    /// <param name="path">The path.</param>
    protected abstract void Execute(string path);

    #endregion

    #region | Public Methods |

    /// <summary>
    /// Executes the command 
    /// </summary>
    /// <param name="source"></param>
    /// <param name="arguments"></param>
    public sealed override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      IPathEntity pathEntity;

      pathEntity = this.Application.ActiveWindow as IPathEntity;

      if (pathEntity == null)
      {
        MessageWindow.Show(Constants.ErrorNoPath, MessageBoxIcon.Exclamation);
      }
      else
      {
        string path;

        // The path is re-read through GetFullPath instead of FullPath, and an empty result is
        // reported to the user, not passed to subclasses.
        path = pathEntity.GetFullPath();

        if (string.IsNullOrEmpty(path))
        {
          MessageWindow.Show(Constants.ErrorNoPath, MessageBoxIcon.Exclamation);
        }
        else
        {
          // Subclasses receive only a non-empty path; they override this overload because the
          // public Execute is sealed.
          this.Execute(path);
        }
      }
    }

    #endregion

  }
}
