/*
 * Names eight color properties a comparison can use, such as hue, brightness, saturation and the
 * single red, green and blue channels.
 */
namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
    public enum ColorComparison
    {
        Hue = 0,
        Brightness = 1,
        Value = 2,
        Red = 3,
        Green = 4,
        Blue = 5,
        Saturation = 6,
        Luminance = 7
    }
}
