namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides data for a log event.
  /// </summary>
  public class LogEventArgs : ApplicationServicesEventArgs
  {
    #region Fields

    private ILog _log;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LogEventArgs" /> class.
    /// </summary>
    /// <param name="log">The log.</param>
    public LogEventArgs(ILog log)
      : this()
    {
      // No null check: a null log is stored as given.
      this.Log = log;
    }

    /// <summary>
    /// For subclasses that assign Log through the protected setter.
    /// </summary>
    protected LogEventArgs()
    {
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets the log the event relates to.
    /// </summary>
    /// <value>The log.</value>
    public ILog Log
    {
      get { return _log; }
      protected set { _log = value; }
    }

    #endregion
  }
}
