/*
 * Colour wheel that takes a whole palette as its scheme and shows every entry except the selected
 * one as a secondary colour.
 */
using Cyotek.ColorPaletteEditor.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices
{
  internal sealed class SchemeColorWheel : PeColorWheel
  {
    #region Fields

    private HslPalette _colorScheme;

    #endregion

    #region Properties

    /// <summary>
    /// Kept out of the designer's property grid and generated code.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DesignerSerializationVisibility(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public HslPalette Scheme
    {
      get { return this._colorScheme; }
      set
      {
        this._colorScheme = value;

        if (value != null)
        {
          HslColor[] segments;

          // One slot fewer when an entry is selected. A three-colour palette with SelectedIndex 1
          // gives two slots holding entries 0 and 2, while SelectedIndex -1 copies every entry.
          segments = new HslColor[value.SelectedIndex != -1 ? value.Count - 1 : value.Count];

          for (int index = 0, offset = 0; index < value.Count; index++)
          {
            if (index != value.SelectedIndex)
            {
              segments[offset++] = value[index];
            }
          }

          base.SecondaryColors = segments;
        }
        else
        {
          // Clearing the scheme also clears the secondary colours.
          base.SecondaryColors = null;
        }
      }
    }

    #endregion
  }
}
