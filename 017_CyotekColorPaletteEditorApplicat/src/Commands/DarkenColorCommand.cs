/*
 * Darkens the selected swatch by lowering its HSL lightness one configured step, using the shared
 * IncrementCommand flow.
 */
using System;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  [AutoLoad]
  public class DarkenColorCommand : IncrementCommand
  {
    #region Constructors

    public DarkenColorCommand()
      : base("Darken_Color")
    {
      this.Accelerator = 'd';
      this.SmallImageName = "ColorDarkenIcon16.png";
    }

    #endregion

    #region Methods

    protected override void Increment(HslColor hsl)
    {
      // The setting is read as a percentage and clamped at zero. For example, L 0.5 with an
      // increment of 5 gives 0.45, and L 0.02 gives 0.
      hsl.L = Math.Max(0, hsl.L - (Settings.LightnessIncrement * 0.01f));
    }

    #endregion
  }
}
