namespace Cyotek.Spriter.Effects
{
  /// <summary>
  /// How the text effect draws around its letters.
  /// </summary>
  public enum TextStyle
  {
    None,
    Outline,
    OutlineOnly,
    DoubleOutline,
    Glow,
    DoubleGlow
  }
}
