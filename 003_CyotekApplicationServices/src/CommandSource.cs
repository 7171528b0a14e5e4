namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies the source of a command.
  /// </summary>
  public enum CommandSource
  {
    /// <summary>
    /// No source.
    /// </summary>
    None,
    /// <summary>
    /// The command came from a menu item.
    /// </summary>
    MenuItem,
    /// <summary>
    /// The command came from a toolbar item.
    /// </summary>
    ToolbarItem,
    /// <summary>
    /// The command came from a toolbar/form button.
    /// </summary>
    Button,
    /// <summary>
    /// The command came a UI element on a form.
    /// </summary>
    Form,
    /// <summary>
    /// The command came from a user defined source not otherwise listed.
    /// </summary>
    User,
    // Members the two framework generations and their callers use (same-meaning names share a value).
    Keyboard,
    ContextMenu,
    Control,
    List,
    Code,
    Other,
    Internal,
    ContentPage,
    UserInterface,
    Menu = MenuItem,
    Toolbar = ToolbarItem,
    CommandBar = ToolbarItem,
    Ui = UserInterface,
    InterfaceElement = UserInterface,
    Delete = Keyboard,
    Action = Internal
  }
}
