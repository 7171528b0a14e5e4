namespace Cyotek.ApplicationServices.Commands
{
  /// <summary>
  /// Provides a base class for commands that are global to an application
  /// </summary>
  [AutoLoad]
  public abstract class ApplicationCommand<T> : CommandBase where T : IApplication
  {

    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationCommand{TApplicationInstance}"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    protected ApplicationCommand(string name)
      : base(name)
    {
    }

    /// <summary>
    /// Gets the application.
    /// </summary>
    /// <value>The application.</value>
    public T Application
    {
      // The cast throws an InvalidCastException if the current application does not implement T,
      // and ServiceManager.Current must already be set.
      get { return (T)ServiceManager.Current.Application; }
    }

  }
}
