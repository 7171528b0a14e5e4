namespace Cyotek
{
  /// <summary>
  /// Marks a type as tracking file modification status.
  /// </summary>
  public interface IDirty
  {
    #region Properties

    /// <summary>
    /// Gets or sets whether changes have been made by the user, requiring a save.
    /// </summary>
    bool IsDirty { get; set; }

    #endregion
  }
}
