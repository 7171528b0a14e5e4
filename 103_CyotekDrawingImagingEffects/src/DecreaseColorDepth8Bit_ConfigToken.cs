/*
 * Enumerates color-reduction settings: palette component, palette source, and how pixels are
 * mapped onto the palette.
 */
using Cyotek.Drawing;

namespace Cyotek.Drawing.Imaging.Effects
{
  public enum PaletteComponent : int
  {
    GrayValues,
    RedChannel,
    GreenChannel,
    BlueChannel
  }

  public enum PaletteMode : int
  {
    OptimizedOctree,
    Custom
  }

  public enum ReductionMethod : int
  {
    NearestColor,
    OrderedDither,
    ErrorDiffusion
  }
}
