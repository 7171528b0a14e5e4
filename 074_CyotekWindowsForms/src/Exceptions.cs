/*
 * Constant texts for argument errors: a generic invalid-value message and a parameter name.
 */
namespace Cyotek.Windows.Forms
{
  internal static class Exceptions
  {
    #region Constants

    public const string ArgumentInvalidValue = "The value is not valid.";

    public const string ExtensionCannotBeNull = "extension";

    #endregion Constants
  }
}
