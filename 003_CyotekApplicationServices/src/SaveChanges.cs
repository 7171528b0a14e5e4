namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Zero means do not save, so an unset value discards changes.
  /// </summary>
  public enum SaveChanges {
    DoNotSaveChanges = 0,
    SaveChanges = 1,
    PromptToSaveChanges = 2,
  }
}
