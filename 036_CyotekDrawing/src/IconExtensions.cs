using System.Drawing;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Provides a selection of icon extension methods.
  /// </summary>
  public static class IconExtensions
  {
    #region Methods

    /// <summary>
    /// Converts the current <see cref="Icon" /> to a small <see cref="Image" />.
    /// </summary>
    /// <param name="icon">The icon to create the image from.</param>
    /// <returns>An <see cref="Image"/> representing the icon, or <c>null</c> if no icon was specified.</returns>
    public static Image ToSmallBitmap(this Icon icon)
    {
      if (icon == null)
      {
        return null;
      }

      // Asks for the 16×16 size, taken from the closest image the source icon holds.
      using (Icon small = new Icon(icon, 16, 16))
      {
        // The bitmap is built before the using block disposes the sized icon.
        return small.ToBitmap().Copy();
      }
    }

    #endregion Methods
  }
}
