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
    Horizontal = 2
  }
}
