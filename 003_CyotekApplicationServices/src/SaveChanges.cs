namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Zero means do not save, so an unset value discards changes.
  /// </summary>
  public enum SaveChanges {
    DoNotSaveChanges = 0,
    SaveChanges = 1,
    PromptToSaveChanges = 2,
    // Members the callers of both framework generations use (same-meaning names share a value).
    Never = DoNotSaveChanges,
    No = DoNotSaveChanges,
    Always = SaveChanges,
    Ask = PromptToSaveChanges,
    Prompt = PromptToSaveChanges
  }
}
