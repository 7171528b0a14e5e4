namespace Cyotek.ApplicationServices.ResourceManager
{
  /// <summary>
  /// Provides access to paths
  /// </summary>
  public static class ResourceManager
  {
    #region Public Properties

    /// <summary>
    /// Gets or sets the application path.
    /// </summary>
    /// <value>
    /// The application path.
    /// </value>
    public static string ApplicationPath
    {
      // A plain static store; nothing here checks the value or ties it to the preset paths.
      get { return _applicationPath; }
      set { _applicationPath = value; }
    }

    /// <summary>
    /// Gets or sets the user path.
    /// </summary>
    /// <value>
    /// The user path.
    /// </value>
    public static string UserPath
    {
      // Like ApplicationPath, this is process-wide, unvalidated state shared by every caller.
      get { return _userPath; }
      set { _userPath = value; }
    }

    #endregion

    #region Private Fields

    private static string _applicationPath;

    private static string _userPath;

    #endregion
  }
}
