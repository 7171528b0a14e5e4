/*
 * Holds string constants only: operation and menu texts, image file names, a help topic file name,
 * view titles, and the control names and label texts of the side bar view. The side bar constants
 * are named after the namespace, class and member they belong to.
 */
namespace Cyotek.ColorPaletteEditor.ApplicationServices
{
  /// <summary>
  /// Texts, control names and image names of the palette editor's commands and views.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string ChangeColorOperationName = "Change Color";

    /// <summary>
    /// Each _Name constant's value repeats the segment of its own identifier after the double
    /// underscore, such as "_bDarken" here.
    /// </summary>
    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__bDarken_Name = "_bDarken";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__bDesaturate_Name = "_bDesaturate";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__bLighten_Name = "_bLighten";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__bSaturate_Name = "_bSaturate";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__lColor_Name = "_lColor";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__lName_Name = "_lName";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__pColorEditor_Name = "_pColorEditor";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__pColorEditors_Name = "_pColorEditors";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__pColors_Name = "_pColors";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__pColorWheel_Name = "_pColorWheel";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__pName_Name = "_pName";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__pScreenColorPicker_Name = "_pScreenColorPicker";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__tColor_Name = "_tColor";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__tName_Name = "_tName";

    /// <summary>
    /// Label texts of the side bar. "Color:" and "Name:" end with a colon, while
    /// Screen_color_picker holds a whole sentence rather than its key's words.
    /// </summary>
    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface_ApplyLocalization_Color = "Color:";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface_ApplyLocalization_Editor = "Editor";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface_ApplyLocalization_Name = "Name:";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface_ApplyLocalization_Screen_color_picker = "Pick a color from anywhere on your screen";

    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface_ApplyLocalization_Selected_color = "Selected color";

    /// <summary>
    /// The same text as the class segment in every side bar constant name above.
    /// </summary>
    public const string Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface_Name = "SideBarViewInterface";

    /// <summary>
    /// Holds a full instruction sentence, though the constant's name ends in Caption.
    /// </summary>
    public const string Cyotek_ColorPaletteEditor_ApplicationServices_Views_EditColorViewInterface_WithColor_MessageWindow_Caption = "Please select a color in the palette first.";

    /// <summary>
    /// A bare HTML page name, with no folder or address.
    /// </summary>
    public const string ExportImportHelpTopic = "import-export.html";

    /// <summary>
    /// The text ends with an open bracket, so it reads unbalanced on its own; RightBracket holds
    /// the matching closing bracket.
    /// </summary>
    public const string GenericPaletteActionName = "Add Colors (";

    /// <summary>
    /// These image names follow the same "&lt;Name&gt;16.png" pattern as the Icons and
    /// ImageListManager.Keys constants.
    /// </summary>
    public const string IMAGE_SMALLICONRESOURCENAME_VIEW_GRID = "ViewGrid16.png";

    public const string IMAGE_SMALLICONRESOURCENAME_VIEW_LIST = "ViewList16.png";

    public const string IMAGE_SMALLICONRESOURCENAME_VIEW_VARIATIONS = "ViewVariations16.png";

    public const string MENU_ADD_AND_ADJUST = "Add and adjust";

    public const string MENU_COPY_AS = "Copy as";

    public const string RightBracket = ")";

    /// <summary>
    /// Three view titles whose words match the three VIEW image names above.
    /// </summary>
    public const string VIEW_COLORGRID_TITLE = "Color Grid";

    public const string VIEW_COLORLIST_TITLE = "Color List";

    public const string VIEW_VARIATIONS_TITLE = "Variations";

    #endregion
  }
}
