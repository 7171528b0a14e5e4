/*
 * Reuses the shared color-depth editor with the color-count options group shown.
 */
namespace Cyotek.Drawing.Imaging.Effects.Design
{
  public sealed class DecreaseColorDepthXBitEditor : DecreaseColorDepth8BitEditorBase
  {
    public DecreaseColorDepthXBitEditor()
      : base(true)
    {
    }
  }
}
