/*
 * Abstract base for command bar managers. It holds the owning application and its command registry
 * for subclasses, which do their work in Initialize.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public abstract class CommandBarManager : IApplicationComponent
  {
    #region Fields

    private IApplication _application;

    private ICommandRegistry _commands;

    #endregion

    #region Constructors

    /// <summary>
    /// Leaves both Application and Commands null.
    /// </summary>
    protected CommandBarManager()
    {
    }

    /// <summary>
    /// Reads the registry from application.Configuration, so application must not be null.
    /// </summary>
    protected CommandBarManager(IApplication application)
      : this()
    {
      this.Application = application;
      this.Commands = application.Configuration.CommandRegistry;
    }
    #endregion

    #region Methods

    public abstract void Initialize();
    #endregion

    #region Public Properties

    protected IApplication Application
    {
      get { return _application; }
      set { _application = value; }
    }

    protected ICommandRegistry Commands
    {
      get { return _commands; }
      // The private setter means only the constructor taking an application fills Commands, even
      // if Application is assigned later through IApplicationComponent.
      private set { _commands = value; }
    }

    #endregion

    #region Private Members

    /// <summary>
    /// The explicit implementation lets the application be set through the interface while the
    /// class property stays protected.
    /// </summary>
    IApplication IApplicationComponent.Application
    {
      get { return this.Application; }
      set { this.Application = value; }
    }
    #endregion
  }
}
