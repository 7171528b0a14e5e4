using System;
using System.Media;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  /// <summary>
  /// Base class for commands that use the IActionProcessor interface
  /// </summary>
  public abstract class ApplicationActionCommand : WindowComponentCommand
  {
    #region | Fields |

    private ApplicationAction _action;

    #endregion

    #region | Constructors |

    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationActionCommand" /> class.
    /// </summary>
    /// <param name="application">The application.</param>
    /// <param name="name">The name.</param>
    /// <param name="supportedTypes">The supported window types.</param>
    /// <param name="action">The action to perform.</param>
    protected ApplicationActionCommand(IApplication application, string name, WindowType supportedTypes, ApplicationAction action)
      : base(application, name, supportedTypes)
    {
      this.Action = action;
    }

    #endregion

    #region | Properties |

    /// <summary>
    /// Gets or sets the application action.
    /// </summary>
    /// <value>The application action.</value>
    protected ApplicationAction Action
    {
      get { return _action; }
      set { _action = value; }
    }

    #endregion

    #region | Protected Properties |

    /// <summary>
    /// Gets a value indicating whether the command should be enabled.
    /// </summary>
    /// <value></value>
    protected override bool ShouldEnable
    {
      // Both the window-type check in the base and action support on the active window or its host
      // must pass.
      get { return base.ShouldEnable && this.IsActionSupported(this.Application.ActiveWindow); }
    }

    #endregion

    #region | Public Methods |

    /// <summary>
    /// Executes the command
    /// </summary>
    /// <param name="source">The command source</param>
    /// <param name="arguments">Any additional arguments</param>
    public sealed override void Execute(CommandSource source, params object[] arguments)
    {
      IWindowComponent component;

      base.Execute(source, arguments);

      // without knowing what is going to use this command we'll
      // always apply to to the host window of our subject matter

      component = this.Application.ActiveWindow;

      // Null and unsupported components are reported separately so the user sees why nothing
      // happened.
      if (component == null )
      {
        MessageWindow.Show(Constants.ErrorNoControl, MessageBoxIcon.Exclamation);
      }
      else if (!this.IsActionSupported(component))
      {
        MessageWindow.Show(Constants.ErrorCannotPerformAction, MessageBoxIcon.Exclamation);
      }
      else
      {
        // and we're off!
        try
        {
          // An unhandled action only beeps; exceptions from handlers are shown to the user rather
          // than passed on.
          if (!this.PerformAction(component))
          {
            SystemSounds.Beep.Play();
          }
        }
        catch (Exception ex)
        {
          MessageWindow.Show(ex);
        }
      }
    }

    #endregion

    #region | Protected Methods |

    /// <summary>
    /// Executes the current action
    /// </summary>
    protected virtual bool PerformAction(IWindowComponent component)
    {
      bool handled;

      // The component is cast directly, so a component that does not implement IActionProcessor
      // throws InvalidCastException; in Execute this is caught and shown as an error.
      handled = ((IActionProcessor)component).PerformAction(this.Action);
      if (!handled)
      {
        IWindowHost host;

        host = component.Host;
        if (host != null)
        {
          IActionProcessor actionProcessor;

          // The host is optional and may not be a processor; in either case the component's own
          // result stands.
          actionProcessor = host as IActionProcessor;
          if (actionProcessor != null)
          {
            handled = actionProcessor.PerformAction(this.Action);
          }
        }
      }

      return handled;
    }

    #endregion

    #region | Private methods |

    /// <summary>
    /// Determines whether the window component is supported
    /// </summary>
    /// <param name="component"></param>
    /// <returns></returns>
    private bool IsActionSupported(IWindowComponent component)
    {
      bool result;

      // Uses the same cast-then-host fallback as PerformAction, so enablement and execution agree
      // on who handles the action.
      result = ((IActionProcessor)component).SupportsAction(this.Action);
      if (!result)
      {
        IWindowHost host;

        host = component.Host;

        if (host != null)
        {
          IActionProcessor actionProcessor;

          actionProcessor = host as IActionProcessor;

          if (actionProcessor != null)
          {
            result = actionProcessor.SupportsAction(this.Action);
          }
        }
      }

      return result;
    }

    #endregion

  }
}
