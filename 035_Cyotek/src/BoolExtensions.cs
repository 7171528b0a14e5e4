namespace Cyotek
{
  /// <summary>
  /// Extensions to the <see cref="System.Boolean"/> type.
  /// </summary>
  public static class BoolExtensions
  {
    #region  Methods

    /// <summary>
    /// Returns a translated yes or no string representation of the current value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The translated "yes" text if <paramref name="value"/> is true, otherwise; the translated "no" text.</returns>
    public static string ToYesNoString(this bool value)
    {
      // The text depends on TranslationProvider, so the result can vary with the current language.
      return TranslationProvider.TranslateYesNo(value);
    }

    #endregion
  }
}
