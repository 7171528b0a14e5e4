namespace Cyotek.GifAnimator.Extensions.EffectBuilder.Properties
{
  /// <summary>
  /// Plain resources of the effect builder.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string DllDefaultExtension = "dll";

    public const string DllFileFilter = "Effect Libraries (*.dll)|*.dll|All Files (*.*)|*.*";

    #endregion
  }
}
