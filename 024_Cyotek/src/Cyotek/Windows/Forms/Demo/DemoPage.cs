/*
 * Identifies the pages of the internal demo with eighteen values, numbered zero to seventeen,
 * covering general pages such as Home and Help and color sources such as swatches and named
 * colors.
 */
namespace Cyotek.Windows.Forms.Demo
{
    internal enum DemoPage
    {
        Home = 0,
        Basics = 1,
        Gradients = 2,
        Swatches = 3,
        Import = 4,
        Export = 5,
        Settings = 6,
        About = 7,
        Help = 8,
        None = 9,
        Custom = 10,
        Recent = 11,
        Standard = 12,
        NamedColors = 13,
        Palette = 14,
        GreyscaleColors = 15,
        Paintbrush = 16,
        HtmlColors = 17
    }
}
