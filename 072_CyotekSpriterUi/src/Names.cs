// Names, keys and texts the 072 files read that no file of the part defines. They sit in the library's own
// namespace so that they win over the internal classes of the same names in Cyotek.Spriter (109).
using System.Drawing;
using Cyotek.Drawing;

namespace Cyotek.Spriter.Ui
{
  /// <summary>
  /// Command ids are dotted texts grouped under Application.Project, Application.View and
  /// Application.Tools. Each ImageId constant equals the last segment of the command id with the
  /// same suffix; Refresh is the only id here without such a partner.
  /// </summary>
  internal static class Constants
  {
    #region Constants

    // BooleanAppSettingsCommand reads the setting through the SpriterAppSettings property of this name
    public const string AppSettingShowImageNames = "ShowNames";

    /// <summary>
    /// This key and the pixel-grid key have the same text as their own constant suffix; only the
    /// image-names key uses a shorter text.
    /// </summary>
    public const string AppSettingShowImageNumbers = "ShowImageNumbers";

    /// <summary>
    /// The same text is the last segment of IdCommandToggleShowGrid and the value of
    /// ImageIdCommandToggleShowGrid, even though those constant names say ToggleShowGrid.
    /// </summary>
    public const string AppSettingShowPixelGrid = "ShowPixelGrid";

    /// <summary>
    /// The ids in this class and in CommandNames share the same prefixes; none of their current
    /// texts repeat between the two classes.
    /// </summary>
    public const string IdCommandAddEffect = "Application.Project.AddEffect";

    public const string IdCommandAddImageFile = "Application.Project.AddImageFile";

    public const string IdCommandDuplicateEffect = "Application.Project.DuplicateEffect";

    public const string IdCommandRefresh = "Application.Project.Refresh";

    public const string IdCommandRemoveEffect = "Application.Project.RemoveEffect";

    public const string IdCommandShowImageNames = "Application.View.ShowImageNames";

    public const string IdCommandShowImageNumbers = "Application.View.ShowImageNumbers";

    public const string IdCommandToggleShowGrid = "Application.View.ShowPixelGrid";

    /// <summary>
    /// The id ends in FoldersList while the watched-folders view id below ends in ProjectFolders;
    /// the two are different texts.
    /// </summary>
    public const string IdCommandViewFolderList = "Application.View.FoldersList";

    /// <summary>
    /// A view id in dotted type-name form, unlike ViewNames.ProjectProperties, which is a braced
    /// GUID text.
    /// </summary>
    public const string IdViewWatchedFolders = "Cyotek.Spriter.Ui.Views.ProjectFolders";

    public const string ImageIdCommandAddEffect = "AddEffect";

    public const string ImageIdCommandAddImageFile = "AddImageFile";

    public const string ImageIdCommandDuplicateEffect = "DuplicateEffect";

    public const string ImageIdCommandRemoveEffect = "RemoveEffect";

    public const string ImageIdCommandShowImageNames = "ShowImageNames";

    public const string ImageIdCommandShowImageNumbers = "ShowImageNumbers";

    public const string ImageIdCommandToggleShowGrid = "ShowPixelGrid";

    public const string ImageIdCommandViewFolderList = "FoldersList";

    #endregion

    #region Nested Types

    /// <summary>
    /// More command ids, kept in a nested class and reached as Constants.CommandNames.
    /// </summary>
    internal static class CommandNames
    {
      public const string AddImageFolder = "Application.Project.AddImageFolder";

      public const string CssTemplateEditor = "Application.Tools.CssTemplateEditor";

      public const string Export = "Application.Project.Export";

      /// <summary>
      /// ExportSprite begins with the full text of Export, so code matching ids must compare whole
      /// strings, not prefixes.
      /// </summary>
      public const string ExportSprite = "Application.Project.ExportSprite";

      public const string HtmlTemplateEditor = "Application.Tools.HtmlTemplateEditor";

      public const string RemoveSelectedImageFiles = "Application.Project.RemoveSelectedImageFiles";

      /// <summary>
      /// This id sits under Application.View, while ViewNames.Css points at the project properties
      /// view.
      /// </summary>
      public const string ViewCssOptions = "Application.View.CssOptions";

      public const string ViewCustomFields = "Application.View.CustomFields";

      public const string ViewImageProperties = "Application.View.ImageProperties";
    }

    /// <summary>
    /// Css is a constant alias of ProjectProperties, so both give identical text, and a change to
    /// ProjectProperties moves Css with it.
    /// </summary>
    internal static class ViewNames
    {
      // the CSS options are edited in the project properties view
      public const string Css = ProjectProperties;

      /// <summary>
      /// Dotted type-name form, like IdViewWatchedFolders.
      /// </summary>
      public const string Fields = "Cyotek.Spriter.Ui.Views.ProjectCustomFields";

      /// <summary>
      /// A braced GUID string compared as plain text; its exact spelling, including case and
      /// braces, is what matches.
      /// </summary>
      public const string ProjectProperties = "{FD4DE979-F949-4A0F-9F4A-EF21AA56152D}";
    }

    #endregion
  }

  /// <summary>
  /// Plain key texts with no file extension; Css here and ViewNames.Css are unrelated values.
  /// </summary>
  internal static class Bitmaps
  {
    public const string AddImage = "AddImage";

    public const string Css = "Css";

    public const string CustomFields = "CustomFields";

    public const string ExportMed = "ExportMed";

    public const string Properties = "Properties";

    public const string RemoveImage = "RemoveImage";

    public const string SaveImage = "SaveImage";
  }

  /// <summary>
  /// Lower-case keys; Image has the same text as Resources.ImageKeyImage, so the two constants are
  /// equal.
  /// </summary>
  internal static class ImageNames
  {
    public const string Comment = "comment";

    public const string Image = "image";
  }

  /// <summary>
  /// An ampersand in a caption makes the next letter the access key on a Windows Forms button or
  /// menu item; Add and Edit end in an ellipsis, by the usual convention for a command that opens a
  /// further dialog.
  /// </summary>
  internal static class Strings
  {
    public const string AddCaption = "&Add...";

    public const string AddCustomFieldCaption = "Add Custom Field";

    public const string EditCaption = "&Edit...";

    public const string EditCustomFieldCaption = "Edit Custom Field";

    public const string NameCaption = "Name";

    public const string ProjectCommentsTitle = "Comments";

    /// <summary>
    /// This is the same text as Resources.ProjectProperties_Name in the ApplicationServices views
    /// namespace.
    /// </summary>
    public const string ProjectPropertiesTitle = "Project Properties";

    public const string RemoveCaption = "&Remove";

    public const string RemoveCustomFieldCaption = "Remove Custom Field";

    /// <summary>
    /// A complete question with no placeholder, unlike the effect and image removal prompts, which
    /// take a {0}.
    /// </summary>
    public const string RemoveCustomFieldMessage = "Remove the selected custom field?";

    public const string TypeCaption = "Type";
  }

  /// <summary>
  /// Texts containing {0} or {1} are composite format strings for string.Format; a stray unmatched
  /// brace in such a text makes formatting throw FormatException.
  /// </summary>
  internal static class Resources
  {
    /// <summary>
    /// Ampersands set access keys as in Strings; a literal ampersand in a caption would have to be
    /// doubled.
    /// </summary>
    public const string AddEffectsCommand_All = "All Effects...";

    public const string AddEffectsCommand_Text = "Add &Effect";

    public const string AddEffectsCommand_ToolTip = "Add an effect to the project";

    public const string AddImageCommand_ToolTip = "Add all the images of a folder to the project";

    public const string AddImageDialogTitle = "Add Images";

    public const string AddImageFileCommand_Text = "Add &Images...";

    public const string AddImageFileCommand_ToolTip = "Add image files to the project";

    public const string AddImageFolderCommand_Text = "Add Images from &Folder...";

    public const string AppCommand_Refresh_Description = "Scan the watched folders and rebuild the sprite sheet";

    public const string AppCommand_Refresh_Text = "&Refresh";

    public const string AppSettingCommand_ShowImageNames_Description = "Show the name of each image on the sprite sheet";

    public const string AppSettingCommand_ShowImageNames_Text = "Show Image &Names";

    public const string AppSettingCommand_ShowImageNumbers_Description = "Show the number of each image on the sprite sheet";

    public const string AppSettingCommand_ShowImageNumbers_Text = "Show Image N&umbers";

    public const string AppSettingCommand_ShowPixelGrid_Description = "Show a grid between the pixels when zoomed in";

    public const string AppSettingCommand_ShowPixelGrid_Text = "Show &Pixel Grid";

    public const string BackgroundUpdate_MaximumImageSize = "The sprite sheet is larger than the maximum image size and cannot be shown.";

    /// <summary>
    /// CMenu_Effects, ContextMenuSpriteView and ProjectTreeViewContextMenuKey are key texts, not
    /// captions, so they carry no ampersand.
    /// </summary>
    public const string CMenu_Effects = "EffectsContextMenu";

    public const string CannotExportCannotPreviewText = "The project has no images to preview.";

    public const string CaptionErrorDisplayingPreview = "Preview";

    public const string Caption_WarningDialog = "Warning";

    public const string ContextMenuSpriteView = "SpriteViewContextMenu";

    public const string CssTemplateEditorCommand_Text = "&CSS Templates...";

    public const string DescriptionErrorDisplayingPreview = "The preview could not be displayed.";

    public const string DuplicateEffectCommand_NoEffectSelected = "No effect is selected.";

    public const string DuplicateEffectCommand_Text = "D&uplicate Effect";

    public const string DuplicateEffectCommand_ToolTip = "Duplicate the selected effect";

    public const string ExceptionError_Caption = "Error";

    public const string ExportCommand_Text = "&Export...";

    public const string ExportCommand_ToolTip = "Export the sprite sheet, CSS and HTML files";

    /// <summary>
    /// The default extension has no leading dot; SpriterFilenameOpenFilter holds the same text.
    /// </summary>
    public const string ExportSpriteCommand_DefaultExtension = "png";

    public const string ExportSpriteCommand_Text = "Export &Sprite Sheet...";

    public const string ExportSpriteCommand_Title = "Export Sprite Sheet";

    public const string ExportSpriteCommand_ToolTip = "Save the sprite sheet image only";

    public const string GroupBoxName = "Included";

    public const string HtmlTemplateEditorCommand_Text = "&HTML Templates...";

    public const string ImageDocument_InformationLabel = "Click here to add images to the project.";

    public const string ImageFilterAll = "All";

    public const string ImageFilterUpdateRequired = "Update Required";

    /// <summary>
    /// ImageKeyImage, ImageKeyImageError and ImageKeyImageExcluded are three distinct keys; the
    /// first equals ImageNames.Image.
    /// </summary>
    public const string ImageKeyImage = "image";

    public const string ImageKeyImageError = "imageError";

    public const string ImageKeyImageExcluded = "imageExcluded";

    public const string ImageProcessingModeResize = "Resize";

    public const string ListViewClassNameColumn = "Class Name";

    public const string ListViewFileColumn = "File";

    public const string ListViewFolderColumn = "Folder";

    public const string ListViewIncludeDerivedImagesColumn = "Include Derived";

    public const string ListViewLockedColumn = "Locked";

    public const string MenuView = "View";

    /// <summary>
    /// MenuViewGroup and ToolbarViewGroup hold the same text, so the menu and the toolbar share one
    /// group name.
    /// </summary>
    public const string MenuViewGroup = "Application.View.Sprite";

    public const string PreviewDocumentCaption = "Preview";

    /// <summary>
    /// A view id in dotted form, kept here rather than among ViewNames.
    /// </summary>
    public const string PreviewDocumentGuid = "Cyotek.Spriter.Ui.Views.PreviewView";

    public const string ProjectTreeViewContextMenuKey = "ImagesContextMenu";

    public const string RemoveEffectCommand_ConfirmCancelledMessage = "Removing effects...";

    /// <summary>
    /// For example, formatting this with an effect named Glow gives "the effect 'Glow'", which as
    /// the {0} of ConfirmRemoveDetailed reads "Are you sure you want to remove the effect 'Glow'?";
    /// ConfirmRemoveMultiple is a ready phrase for the same slot.
    /// </summary>
    public const string RemoveEffectCommand_ConfirmRemove = "the effect '{0}'";

    public const string RemoveEffectCommand_ConfirmRemoveDetailed = "Are you sure you want to remove {0}?";

    public const string RemoveEffectCommand_ConfirmRemoveMultiple = "the selected effects";

    public const string RemoveEffectCommand_ConfirmRemoveTitle = "Remove Effect";

    public const string RemoveEffectsCommand_Text = "&Remove Effect";

    public const string RemoveEffectsCommand_ToolTip = "Remove the selected effects";

    /// <summary>
    /// The same pattern applies: RemoveSingle formatted with a name, or RemoveMultiple as it is,
    /// fills {0}. For example, a.png gives "Are you sure you want to remove 'a.png' from the
    /// project?".
    /// </summary>
    public const string RemoveSelectedImageFilesCommand_KeyboardConfirmation = "Are you sure you want to remove {0} from the project?";

    public const string RemoveSelectedImageFilesCommand_KeyboardConfirmationTitle = "Remove Images";

    public const string RemoveSelectedImageFilesCommand_RemoveMultiple = "the selected images";

    public const string RemoveSelectedImageFilesCommand_RemoveSingle = "'{0}'";

    public const string RemoveSelectedImageFilesCommand_RemovingStatus = "Removing images...";

    public const string RemoveSelectedImageFilesCommand_Text = "&Remove Images";

    public const string RemoveSelectedImageFilesCommand_ToolTip = "Remove the selected images from the project";

    public const string SpriterFilenameOpenFilter = "png";

    public const string StatusText_GeneratingImagePreview = "Generating sprite sheet...";

    public const string StatusText_GeneratingPreview = "Generating preview...";

    public const string ToolbarMain = "Main";

    public const string ToolbarViewGroup = "Application.View.Sprite";

    public const string UnexpectedError_Description = "An unexpected error occurred.";

    public const string ViewCssOptionsCommand_Text = "CSS &Options";

    public const string ViewCustomFieldsCommand_Text = "Custom &Fields";

    public const string ViewFoldersListCommand_Text = "Watched F&olders";

    public const string ViewImagePropertiesCommand_NoImageSelected = "No image is selected.";

    public const string ViewImagePropertiesCommand_NoImageSelectedTitle = "Image Properties";

    public const string ViewImagePropertiesCommand_Text = "Image &Properties...";
  }

  /// <summary>
  /// A static drawing helper; nothing here keeps state between calls.
  /// </summary>
  internal static class ShapePaint
  {
    #region Static Methods

    /// <summary>
    /// Fills a triangle of the given size whose tip is at the point and which points in the direction.
    /// </summary>
    public static void DrawArrowHead(Graphics g, Point tip, Size size, Color color, Direction direction)
    {
      int side;

      // GDI+ y grows downward, so for Up the base sits below the tip and the triangle points up.
      // Any other direction negates the offset and the triangle points down. Example: tip (10,10),
      // size 4x3, Up gives base corners (6,13) and (14,13); otherwise (6,7) and (14,7).
      side = direction == Direction.Up ? size.Height : -size.Height;

      // A brush is made and disposed on each call, so the caller passes only a colour and owns
      // nothing created here.
      using (Brush brush = new SolidBrush(color))
      {
        // size.Width is half the base: the two base corners lie size.Width either side of the
        // tip's x, so the base is twice Width wide and size.Height tall.
        g.FillPolygon(brush, new[] { tip, new Point(tip.X - size.Width, tip.Y + side), new Point(tip.X + size.Width, tip.Y + side) });
      }
    }

    #endregion
  }
}
