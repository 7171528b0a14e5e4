/*
 * Adds an end-character check; an empty string returns false.
 */
namespace Cyotek.Windows.Forms
{
  internal static class TextExtensions
  {
    #region Methods

    public static bool EndsWith(this string value, char c)
    {
      return value.Length != 0 && value[value.Length - 1] == c;
    }

    #endregion Methods
  }
}
