namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies an application action.
  /// </summary>
  public enum ApplicationAction
  {
    /// <summary>
    /// Nothing.
    /// </summary>
    None,
    /// <summary>
    /// Saves the active document.
    /// </summary>
    Save,
    /// <summary>
    /// Prints the active document..
    /// </summary>
    Print,
    /// <summary>
    /// Displays a preview of the current active doculment.
    /// </summary>
    PrintPreview,
    /// <summary>
    /// Displays the pagesetup dialog.
    /// </summary>
    PageSetup,
    /// <summary>
    /// Cut the selection to the clipboard.
    /// </summary>
    Cut,
    /// <summary>
    /// Copy the selection to the clipboard.
    /// </summary>
    Copy,
    /// <summary>
    /// Paste from the clipboard.
    /// </summary>
    Paste,
    /// <summary>
    /// Deletes the selection.
    /// </summary>
    Delete,
    /// <summary>
    /// Selects all text/items
    /// </summary>
    SelectAll,
    /// <summary>
    /// Clears the selection.
    /// </summary>
    ClearSelection,
    /// <summary>
    /// Invert the selection.
    /// </summary>
    InvertSelection,
    /// <summary>
    /// Refreshes the active document.
    /// </summary>
    Refresh,
    // Members the two framework generations and their callers use (same-meaning names share a value).
    Clear,
    Undo,
    Redo,
    SyncColors,
    PreviousFrame,
    AnimationProperties,
    EditCopy = Copy,
    ClipboardCopy = Copy,
    EditCut = Cut,
    ClipboardCut = Cut,
    EditPaste = Paste,
    ClipboardPaste = Paste,
    EditDelete = Delete,
    EditSelectAll = SelectAll,
    SelectNone = ClearSelection,
    Deselect = ClearSelection,
    DeselectAll = ClearSelection,
    EditClearSelection = ClearSelection,
    SelectionInvert = InvertSelection,
    EditInvertSelection = InvertSelection,
    ShowPrintPreview = PrintPreview,
    RefreshView = Refresh,
    /// <summary>
    /// A custom action.
    /// </summary>
    Custom = short.MaxValue
  }
}
