namespace Cyotek.Windows.Forms.Demo
{
  /// <summary>
  /// The areas of the demo's hit regions.
  /// </summary>
  internal enum HitZone
  {
    None,

    Adjustments,

    Convolution,

    Effects,

    Layers,

    Noise,

    Palette,

    Stylize,

    Tools
  }
}
