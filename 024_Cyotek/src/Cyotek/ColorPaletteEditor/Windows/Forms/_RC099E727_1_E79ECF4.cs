using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  /// <summary>
  /// Extension methods to simplify working with palette compos.
  /// </summary>
  public static class Extensions
  {
    #region Static Methods

    /// <summary>
    /// The rectangle with its width and height changed by the amount (-1 gives the outline drawn by DrawRectangle).
    /// </summary>
    public static Rectangle Resize(this Rectangle rectangle, int amount)
    {
      return new Rectangle(rectangle.X, rectangle.Y, rectangle.Width + amount, rectangle.Height + amount);
    }

    /// <summary>
    /// Updates the color editor to display the specified color.
    /// </summary>
    /// <param name="control">The palette color compo.</param>
    /// <param name="color">The color.</param>
    public static void Update(this ColorEditorManager control, ColorEntry color)
    {
      // A null entry leaves the editor showing its current colour instead of clearing it.
      if (color != null)
      {
        control.Color = color.ToColor();
      }
    }

    #endregion
  }
}
