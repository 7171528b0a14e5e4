/*
 * Public string constants for a name/value separator, a type property name and a label for
 * unspecified values.
 */
namespace Cyotek
{
  /// <summary>
  /// Shared text constants.
  /// </summary>
  public static class StringConstants
  {
    #region Constants

    public const string NameValueSeparator = "=";

    public const string TypePropertyName = "$type";

    public const string Unspecified = "(unspecified)";

    #endregion
  }
}
