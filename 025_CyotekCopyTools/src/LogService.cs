namespace Cyotek.CopyTools
{
  /// <summary>
  /// Exposes public methods for obtaining log handlers for a specific profile and/or setting configuration.
  /// </summary>
  public abstract class LogService
  {
    /// <summary>
    /// Shared instance used when no other log service is supplied; it is created once for the whole
    /// process.
    /// </summary>
    public static readonly LogService Default = new DefaultLogService();

    #region Constructors

    protected LogService()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Obtains a log instance capable of writing information
    /// </summary>
    /// <param name="profile">The current profile.</param>
    /// <param name="settings">The current application settings.</param>
    /// <returns></returns>
    public abstract ILog GetLog(Profile profile, ICopyToolsAppSettings settings);

    /// <summary>
    /// Returns null unless a derived service overrides it, so callers must handle a missing file
    /// name.
    /// </summary>
    public virtual string GetLogFileName(Profile profile, ICopyToolsAppSettings settings)
    {
      return null;
    }

    #endregion
  }
}
