/*
 * Holds a palette as an array of HslColor values, along with a current colour and a selected
 * index, and converts that array into an RGB Cyotek.Drawing.ColorCollection.
 */
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using ColorCollection = Cyotek.Drawing.ColorCollection;
using HslColor = Cyotek.Windows.Forms.HslColor;

namespace Cyotek.ColorPaletteEditor.ApplicationServices
{
  internal sealed class HslPalette
  {
    #region Constructors

    public HslPalette()
    {
    }

    #endregion Constructors

    #region Properties

    public HslColor CurrentColor { get; set; }

    public int SelectedIndex { get; set; }

    public HslColor[] Colors { get; set; }

    public int Count
    {
      // Colors must be assigned first, because the constructor leaves it null and both Count and
      // the indexer would then throw.
      get { return this.Colors.Length; }
    }

    public HslColor this[int index]
    {
      get { return this.Colors[index]; }
    }

    #endregion Properties

    #region Methods

    public ColorCollection ToColorCollection()
    {
      ColorCollection result;

      result = new ColorCollection();

      for (int i = 0; i < this.Colors.Length; i++)
      {
        result.Add(this.Colors[i].ToRgbColor());
      }

      return result;
    }

    #endregion Methods
  }
}
