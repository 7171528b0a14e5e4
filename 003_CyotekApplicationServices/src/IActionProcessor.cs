namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Defines base functionality for a class which can perform common application functions
  /// </summary>
  public interface IActionProcessor
  {
    /// <summary>
    /// Performs an action.
    /// </summary>
    /// <param name="action">Action to perform.</param>
    /// <returns>true if the action was performed, false if the action was unknown/unsupported or failed.</returns>
    bool PerformAction(ApplicationAction action);

    /// <summary>
    /// Determines if a specific action is supported.
    /// </summary>
    /// <param name="action">Action to check for support.</param>
    /// <returns>true if the action is supported, otherwise false.</returns>
    bool SupportsAction(ApplicationAction action);
  }
}
