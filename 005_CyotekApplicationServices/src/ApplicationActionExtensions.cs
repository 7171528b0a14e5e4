namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides a set of static methods for <see cref="ApplicationAction" /> enumeration values.
  /// </summary>
  public static class ApplicationActionExtensions
  {
    #region Public Static Methods

    /// <summary>
    /// Determines whether the specified action is clipboard action.
    /// </summary>
    /// <param name="action">The action to examine.</param>
    /// <returns>
    /// <c>true</c> if the specified action a clipboard based action; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsClipboardAction(this ApplicationAction action)
    {
      // Only the three clipboard values count; any other action, including Delete, returns false.
      return action == ApplicationAction.ClipboardPaste || action == ApplicationAction.ClipboardCopy || action == ApplicationAction.ClipboardCut;
    }

    /// <summary>
    /// Determines whether the specified action is selection action.
    /// </summary>
    /// <param name="action">The action to examine.</param>
    /// <returns>
    /// <c>true</c> if the specified action is a selection based action; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsSelectionAction(this ApplicationAction action)
    {
      return action == ApplicationAction.SelectAll || action == ApplicationAction.SelectNone || action == ApplicationAction.SelectionInvert;
    }

    /// <summary>
    /// Determines whether the specified action is a text edit based action.
    /// </summary>
    /// <param name="action">The action to examine.</param>
    /// <returns>
    /// <c>true</c> if the specified action is text based action; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsTextEditorAction(this ApplicationAction action)
    {
      // SelectionInvert is not counted as a text editor action, while SelectAll and SelectNone
      // are, so this is not the union of the clipboard and selection checks.
      return action.IsClipboardAction() || action == ApplicationAction.SelectNone || action == ApplicationAction.Delete || action == ApplicationAction.SelectAll;
    }

    #endregion
  }
}
