// Element, attribute and tag names of the project files: XmlProjectStrings and XmlProjectReader's root names
// for the XML form (as XmlProjectWriter writes them), the Xml* classes for the NBT form (as NbtProjectWriter
// writes them).

namespace Cyotek.Spriter.Serialization
{
  public sealed partial class XmlProjectReader
  {
    #region Constants

    /// <summary>
    /// An alias of XmlProjectStrings.ProjectVersionAttribute, so both give "version". Public consts
    /// of a public class are copied into assemblies compiled against them, so a change here needs
    /// those assemblies rebuilt.
    /// </summary>
    public const string FileTypeAttribute = XmlProjectStrings.ProjectVersionAttribute;

    /// <summary>
    /// A literal of its own rather than an alias like its neighbours, and not the same text as the
    /// root name "spriterProject".
    /// </summary>
    public const string ProjectFileType = "spriter";

    /// <summary>
    /// An alias of XmlProjectStrings.ProjectElement, so the reader and the strings share one root
    /// name.
    /// </summary>
    public const string RootElement = XmlProjectStrings.ProjectElement;

    #endregion
  }

  /// <summary>
  /// XML names are case-sensitive, so each value must be used exactly as spelled; "colorDepth"
  /// would not match "colordepth".
  /// </summary>
  internal static class XmlProjectStrings
  {
    #region Constants

    public const string ApplyToAllImages = "applyToAllImages";

    public const string BitDepthAttribute = "colorDepth";

    public const string CanvasSizeElement = "canvasSize";

    public const string ClassNameAttribute = "className";

    public const string CommentsElement = "comments";

    /// <summary>
    /// Held as a string, while Constants.FileVersion holds the same number 2 as an int. Nothing
    /// ties the two, so changing one leaves the other as it is.
    /// </summary>
    public const string CurrentVersion = "2";

    public const string CustomCssTemplatesElement = "cssTemplates";

    public const string CustomFieldElement = "customField";

    public const string CustomFieldsElement = "customFields";

    public const string CustomFieldType = "type";

    public const string CustomFieldValueElement = "customFieldValue";

    public const string CustomFieldValuesElement = "customFieldValues";

    public const string CustomHtmlTemplatesElement = "htmlTemplates";

    public const string CustomSettingsElement = "settings";

    public const string CustomTemplateElement = "template";

    public const string EditionAttribute = "edition";

    public const string EditorAttribute = "editor";

    public const string EffectApplyToCopiesAttribute = "applyToCopies";

    public const string EffectClassPrefixAttribute = "classPrefix";

    public const string EffectClassSuffixAttribute = "classSuffix";

    public const string EffectElement = "effect";

    public const string EffectNameAttribute = "definitionName";

    public const string EffectsElement = "effects";

    public const string EnabledAttribute = "enabled";

    public const string ExportClassElement = "class";

    public const string ExportClassesElement = "classes";

    /// <summary>
    /// The same text "path" as ImageLocationAttribute and FolderElement; the value alone cannot
    /// tell which is meant, only the element it appears on can.
    /// </summary>
    public const string ExportFileNameAttribute = "path";

    public const string ExportFileResultSuccessAttribute = "success";

    public const string ExportResultsElement = "lastExportResults";

    /// <summary>
    /// The same "success" as ExportFileResultSuccessAttribute; either constant yields the same text
    /// in the file.
    /// </summary>
    public const string ExportResultsSuccessAttribute = "success";

    public const string ExportResultsTimestampAttribute = "timestamp";

    /// <summary>
    /// Here "path" names an element, while the other two "path" values name attributes; XML keeps
    /// element and attribute names apart, so one text serves both roles.
    /// </summary>
    public const string FolderElement = "path";

    public const string IdAttribute = "id";

    public const string ImageDataElement = "data";

    /// <summary>
    /// Written "outputImage", which differs from SpriteImageElement's "image", so the two names
    /// never collide.
    /// </summary>
    public const string ImageElement = "outputImage";

    /// <summary>
    /// The same "height" as RectangleHeightAttribute, just as ImageWidthAttribute shares "width"
    /// with RectangleWidthAttribute.
    /// </summary>
    public const string ImageHeightAttribute = "height";

    public const string ImageLocationAttribute = "path";

    public const string ImagePaletteDataElement = "colorPalette";

    public const string ImageWidthAttribute = "width";

    public const string IsLockedAttribute = "locked";

    public const string MaximumSizeElement = "maximumSize";

    public const string MaximumSpriteSizeElement = "maximumSpriteSize";

    /// <summary>
    /// MetaFoldersElement is written "folderWatch"; look the element up by this value.
    /// </summary>
    public const string MetaFoldersElement = "folderWatch";

    public const string MinimumSizeElement = "minimumSize";

    public const string NameAttribute = "name";

    public const string PaddingElement = "padding";

    /// <summary>
    /// Also exposed as XmlProjectReader.RootElement, so changing it changes the root name the
    /// reader uses too.
    /// </summary>
    public const string ProjectElement = "spriterProject";

    /// <summary>
    /// Also exposed as XmlProjectReader.FileTypeAttribute, so a change here moves that public value
    /// too.
    /// </summary>
    public const string ProjectVersionAttribute = "version";

    public const string RectangleHeightAttribute = "height";

    public const string RectangleWidthAttribute = "width";

    public const string RectangleXAttribute = "x";

    public const string RectangleYAttribute = "y";

    public const string SpriteImageElement = "image";

    public const string SpriteImagesElement = "images";

    public const string TemplateRepeatModeAttribute = "repeat";

    #endregion
  }

  /// <summary>
  /// These tag names are PascalCase, unlike XmlProjectStrings' camelCase ones; PropertyCanvasImage
  /// is written "OutputImage".
  /// </summary>
  internal static class XmlSpriterProject
  {
    #region Constants

    public const string PropertyCanvasImage = "OutputImage";

    public const string PropertyCanvasSize = "CanvasSize";

    public const string PropertyComments = "Comments";

    public const string PropertyEffects = "Effects";

    public const string PropertyLastExportResult = "LastExportResult";

    public const string PropertyMaximumSpriteSize = "MaximumSpriteSize";

    #endregion
  }

  internal static class XmlExportOptions
  {
    #region Constants

    public const string PropertyBackupHistorySize = "BackupHistorySize";

    public const string PropertyCreateBackups = "CreateBackups";

    /// <summary>
    /// PropertyCssEnabled is written "ExportCss", PropertyHtmlEnabled "ExportHtml" and
    /// PropertyExportImage "ExportSpriteSheet".
    /// </summary>
    public const string PropertyCssEnabled = "ExportCss";

    /// <summary>
    /// The value carries a "Relative" suffix that the constant's name lacks, as do
    /// PropertyHtmlFileName and PropertyImageFileName.
    /// </summary>
    public const string PropertyCssFileName = "CssFileNameRelative";

    public const string PropertyExportImage = "ExportSpriteSheet";

    public const string PropertyExportSprites = "ExportSprites";

    public const string PropertyHtmlEnabled = "ExportHtml";

    public const string PropertyHtmlFileName = "HtmlFileNameRelative";

    public const string PropertyImageFileName = "ImageFileNameRelative";

    public const string PropertyImageFormat = "ImageFormat";

    public const string PropertyOptimizationProfileName = "OptimizationProfileName";

    #endregion
  }

  internal static class XmlSpriteOptions
  {
    #region Constants

    public const string PropertyBackgroundColor = "BackgroundColor";

    public const string PropertyForcePowerOfTwo = "ForcePowerOfTwo";

    public const string PropertyMaximumSize = "MaximumSize";

    public const string PropertyMinimumSize = "MinimumSize";

    public const string PropertyOrientation = "Orientation";

    public const string PropertyPackingMethod = "PackingMethod";

    public const string PropertyPadding = "Padding";

    /// <summary>
    /// The four side values, Bottom, Left, Right and Top, are bare words with no owning name in
    /// them, unlike the rest of the class.
    /// </summary>
    public const string PropertyPrefixBottom = "Bottom";

    public const string PropertyPrefixLeft = "Left";

    public const string PropertyPrefixRight = "Right";

    public const string PropertyPrefixTop = "Top";

    public const string PropertySortImages = "SortImages";

    #endregion
  }

  internal static class XmlCssOptions
  {
    #region Constants

    /// <summary>
    /// CollectionCss is written "Templates" and CollectionTemplates "HtmlTemplates"; code that
    /// reads either must use these values.
    /// </summary>
    public const string CollectionCss = "Templates";

    public const string CollectionTemplates = "HtmlTemplates";

    /// <summary>
    /// Unlike its neighbours, this value is a single dot rather than a PascalCase word.
    /// </summary>
    public const string DefaultQualifierString = ".";

    public const string PropertyClassPrefix = "ClassPrefix";

    public const string PropertyClassSuffix = "ClassSuffix";

    public const string PropertyInvertPositions = "InvertPositions";

    /// <summary>
    /// PropertyQualifier, PropertyQualifierString and PropertyQualifierSuffix are written "Prefix",
    /// "ClassQualifier" and "Suffix".
    /// </summary>
    public const string PropertyQualifier = "Prefix";

    public const string PropertyQualifierString = "ClassQualifier";

    public const string PropertyQualifierSuffix = "Suffix";

    #endregion
  }

  internal static class XmlEffect
  {
    #region Constants

    public const string PropertyApplyToAllImages = "ApplyToAllImages";

    public const string PropertyApplyToCopies = "ApplyToCopies";

    /// <summary>
    /// The same text as XmlCssOptions.PropertyClassPrefix and PropertyClassSuffix; the two classes'
    /// tags match by value.
    /// </summary>
    public const string PropertyClassPrefix = "ClassPrefix";

    public const string PropertyClassSuffix = "ClassSuffix";

    public const string PropertyDefinitionName = "DefinitionName";

    public const string PropertyEnabled = "Enabled";

    /// <summary>
    /// PropertyId is written "Unique" and PropertyImageEffects "MissingImages"; a lookup matches
    /// the value, not the constant's name.
    /// </summary>
    public const string PropertyId = "Unique";

    public const string PropertyImageEffects = "MissingImages";

    public const string PropertySettings = "Settings";

    #endregion
  }

  internal static class XmlExportResult
  {
    #region Constants

    public const string PropertyCssClasses = "Classes";

    /// <summary>
    /// These three result tags are lower case, unlike the PascalCase tags around them, and must be
    /// spelled that way.
    /// </summary>
    public const string PropertyCssResult = "css";

    public const string PropertyHtmlResult = "html";

    public const string PropertySpriteResult = "sprite";

    /// <summary>
    /// The same "Success" as XmlExportFileResult.PropertySuccess.
    /// </summary>
    public const string PropertySuccess = "Success";

    public const string PropertyTimestamp = "Timestamp";

    #endregion
  }

  internal static class XmlExportFileResult
  {
    #region Constants

    public const string PropertyFileName = "FileName";

    public const string PropertySuccess = "Success";

    #endregion
  }

  internal static class XmlTemplate
  {
    #region Constants

    public const string PropertyRepeatMode = "RepeatMode";

    /// <summary>
    /// PropertyValue is written "Text".
    /// </summary>
    public const string PropertyValue = "Text";

    #endregion
  }

  internal static class XmlCustomField
  {
    #region Constants

    /// <summary>
    /// The same "Name" as XmlCustomFieldValue.PropertyName.
    /// </summary>
    public const string PropertyName = "Name";

    public const string PropertyType = "Type";

    #endregion
  }

  internal static class XmlCustomFieldValueCollection
  {
    #region Constants

    /// <summary>
    /// Written "CustomFieldValues", while XmlProjectStrings.CustomFieldValuesElement is
    /// "customFieldValues"; the two differ only in case.
    /// </summary>
    public const string PropertyValues = "CustomFieldValues";

    #endregion
  }

  internal static class XmlCustomFieldValue
  {
    #region Constants

    public const string PropertyName = "Name";

    public const string PropertyValue = "Value";

    #endregion
  }
}
