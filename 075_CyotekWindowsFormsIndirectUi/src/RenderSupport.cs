/*
 * Thin wrappers over TextRenderer.MeasureText; the first passes Size.Empty as the proposed size,
 * so the text is measured without a size limit.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.IndirectUi
{
  internal static class RenderSupport
  {
    #region Methods

    public static Size MeasureText(string text, Font font, TextFormatFlags flags)
    {
      return TextRenderer.MeasureText(text, font, Size.Empty, flags);
    }

    public static Size MeasureText(string text, Font font, Size proposedSize, TextFormatFlags flags)
    {
      return TextRenderer.MeasureText(text, font, proposedSize, flags);
    }

    #endregion Methods
  }
}
