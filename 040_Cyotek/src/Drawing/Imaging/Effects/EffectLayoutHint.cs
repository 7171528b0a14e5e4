namespace Cyotek.Drawing.Imaging.Effects
{
  /// <summary>
  /// Tells a host how to arrange an editor's controls. None is treated the same as Vertical.
  /// </summary>
  public enum EffectLayoutHint
  {
    /// <summary>
    /// The default layout. Will be vertical 
    /// </summary>
    None = 0,

    /// <summary>
    /// Effect controls are in a vertical layout
    /// </summary>
    Vertical = 1,

    /// <summary>
    /// Effect controls are in a horizontal layout
    /// </summary>
    Horizontal = 2,

    Default = None,

    /// <summary>
    /// The editor and the preview sit side by side.
    /// </summary>
    LandscapeMode = Vertical,

    /// <summary>
    /// The editor sits above the preview.
    /// </summary>
    PortraitMode = Horizontal,

    FitClient = 3,

    ParentImage = 4,

    Wide = 5
  }
}
