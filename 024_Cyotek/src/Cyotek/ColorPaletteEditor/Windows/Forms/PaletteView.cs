/*
 * Names six internal palette view values, numbered zero to five, starting with Standard, Compact
 * and Detailed.
 */
namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
    internal enum PaletteView
    {
        Standard = 0,
        Compact = 1,
        Detailed = 2,
        AreDifferent = 3,
        AreIdentical = 4,
        AreEqual = 5
    }
}
