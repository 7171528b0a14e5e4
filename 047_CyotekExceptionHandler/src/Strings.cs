/*
 * Holds the text of the report result form. The event texts carry the {time} token of TokenStrings
 * for a caller to replace.
 */
namespace Cyotek.ExceptionHandler
{
  /// <summary>
  /// Text of the report result form.
  /// </summary>
  internal static class Strings
  {
    #region Constants

    /// <summary>
    /// Ends in a space so one of the event texts can follow it, as in "Thank you. Your report
    /// created a new event, {time}."
    /// </summary>
    public const string BackButtonFormat = "Thank you. Your report ";

    public const string EventSucceededNew = "created a new event, {time}.";

    public const string EventSucceededResolved = "matched an event that has already been resolved, {time}.";

    public const string EventSucceededUpdated = "updated an existing event, {time}.";

    public const string GoBackUriPath = "events/";

    public const string HomeUriPath = "";

    public const string NavigationFailedMessage = "Unable to open {0}: {1}";

    public const string UnsupportedButtonActionMessage = "The action '{0}' is not supported.";

    #endregion
  }

  internal static class TokenStrings
  {
    #region Constants

    public const string TimeToken = "{time}";

    #endregion
  }
}
