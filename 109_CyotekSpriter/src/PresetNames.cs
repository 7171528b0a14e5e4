namespace Cyotek.Spriter
{
  /// <summary>
  /// Defines well known preset names
  /// </summary>
  public static class PresetNames
  {
    #region Static Fields

    /// <summary>
    /// Name of the preset group that holds the optimisation profiles.
    /// </summary>
    public static readonly string OptimisationProfiles = ae.re(28484);

    #endregion Static Fields
  }
}
