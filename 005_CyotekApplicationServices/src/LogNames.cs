namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides the constants used to identify logs for an <see cref="IApplication"/>.
  /// </summary>
  public static class LogNames
  {
    #region Fields

    /// <summary>
    /// The log name of the Debug log maintained by an application.
    /// </summary>
    public static readonly string Debug;

    /// <summary>
    /// The log name of the Error log maintained by an application.
    /// </summary>
    public static readonly string Error;

    /// <summary>
    /// The log name of the Output log maintained by an application.
    /// </summary>
    public static readonly string Output;

    #endregion

    #region Constructors

  /// <summary>
  /// Assigned in the static constructor rather than as constants, so other assemblies read the
  /// values at run time instead of having them compiled in.
  /// </summary>
  static LogNames()
    {
      Debug = "Debug";
      Output = "Output";
      Error = "Error";
    }

    #endregion
  }
}
