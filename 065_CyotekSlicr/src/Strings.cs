namespace Cyotek.Slicr
{
  /// <summary>
  /// Texts and NBT tag names of the Slicr model.
  /// </summary>
  internal static class Strings
  {
    #region Constants

    public const string PropertyValueJpegLevel = "The JPEG compression level must be from 0 to 100.";

    public const string PropertyValueJpegLevelName = "JpegCompressionLevel";

    // Deserialize reads these names back as literals.
    public const string TagCustomFieldsCollectionName = "CustomFields";

    public const string TagCustomFieldValuesCollectionName = "CustomFieldValues";

    public const string TagImageFormatName = "ImageFormat";

    public const string TagJpegCompressionLevelName = "JpegCompressionLevel";

    public const string TagOptionsName = "Options";

    public const string TagOutputPathName = "OutputPath";

    #endregion
  }
}
