using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies the different types of items that may be present on <see cref="ICommandBarItem"/>.
  /// </summary>
  [Flags]
  public enum CommandBarItemType
  {
    /// <summary>
    /// None.
    /// </summary>
    None = 0,
    /// <summary>
    /// The default action typically a single click.
    /// </summary>
    Default = 1 << 0,
    /// <summary>
    /// A separator.
    /// </summary>
    Separator = 1 << 1,
    /// <summary>
    /// A label.
    /// </summary>
    Label = 1 << 2,
    /// <summary>
    /// A button.
    /// </summary>
    Button = 1 << 3,
    /// <summary>
    /// A menu 
    /// </summary>
    Menu = 1 << 4,
    /// <summary>
    /// A combo box/auto complete.
    /// </summary>
    ComboBox = 1 << 5,
    /// <summary>
    /// A text box.
    /// </summary>
    TextBox = 1 << 6,
    /// <summary>
    /// A list item.
    /// </summary>
    ListItem = 1 << 7,
    /// <summary>
    /// A status label.
    /// </summary>
    StatusLabel = 1 << 8,
    /// <summary>
    /// A progress indicator.
    /// </summary>
    Progress = 1 << 9,
    /// <summary>
    /// A track bar/slider control.
    /// </summary>
    TrackBar = 1 << 10,
    /// <summary>
    /// A split button control.
    /// </summary>
    SplitButton = 1 << 11,
    // Members the callers of both framework generations use (same-meaning names share a value).
    Command = Default,
    MainMenu = Menu,
    Toolbar = Button,
    StatusBar = StatusLabel,
    VerticalSeparator = Separator,
    ProgressBar = Progress,
    DropDownButton = SplitButton,
    DropDownList = 1 << 18,
    LabelText = Label,
    FlushStatusStripItem = 1 << 20
  }
}
