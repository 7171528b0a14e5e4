/*
 * Holds fixed English texts for exception messages, JSON property names for font, point, rectangle
 * and size data, and folder names and format strings for settings paths. Every member is a
 * constant except the two path formats.
 */
namespace Cyotek
{
  /// <summary>
  /// Messages, JSON key names and path formats used by this library.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string CountLessThanZero = "Count cannot be less than zero.";

    public const string Ensure_Stream_CanRead = "The stream must be readable.";

    public const string Ensure_Stream_CanSeek = "The stream must support seeking.";

    public const string Ensure_Stream_CanWrite = "The stream must be writable.";

    /// <summary>
    /// Starts with a space so it can follow a number directly, as in "512 bytes".
    /// </summary>
    public const string FileSize_BytesText = " bytes";

    public const string FileSize_ExceptionMessage_FormatOutOfRange = "The format is not a valid file size format.";

    public const string FileSize_ExceptionMessage_SizeCannotBeLessThanZero = "The size cannot be less than zero.";

    public const string FileSize_ExceptionMessage_UnableToParse = "The value could not be parsed as a file size.";

    public const string FileSize_ExceptionMessage_UnitOutOfRange = "The unit is not a valid byte unit.";

    /// <summary>
    /// Reads as one sentence when the key name is placed between this constant and the next one;
    /// the point, rectangle and size pairs below work the same way.
    /// </summary>
    public const string Font_JsonDeserialization_InvalidKey1 = "Unexpected key '";

    public const string Font_JsonDeserialization_InvalidKey2 = "' found while reading a font.";

    public const string GetNoPath = "A file name is required.";

    public const string HelpSystem_Exception_HelpRequestResolverNotSet = "No help request resolver has been set.";

    public const string IncompatibleValue = "The value is not of a compatible type.";

    public const string IndexLessThanZero = "Index cannot be less than zero.";

    public const string IndexOutOfRange = "Index was outside the bounds of the collection.";

    public const string InvalidOffLen = "The offset and length are outside the bounds of the collection.";

    /// <summary>
    /// Lower camel case property names for the JSON form of fonts, points, rectangles and sizes.
    /// </summary>
    public const string JsonKey_Bold = "bold";

    public const string JsonKey_EmSize = "emSize";

    public const string JsonKey_Family = "family";

    public const string JsonKey_Height = "height";

    public const string JsonKey_Italic = "italic";

    public const string JsonKey_Name = "name";

    public const string JsonKey_Size = "size";

    public const string JsonKey_Strikeout = "strikeout";

    public const string JsonKey_Underline = "underline";

    public const string JsonKey_Width = "width";

    public const string JsonKey_X = "x";

    public const string JsonKey_Y = "y";

    public const string Paths_ApplicationX64RelativePath = "x64";

    public const string Paths_ApplicationX86RelativePath = "x86";

    public const string Paths_SettingsFolder = "Settings";

    /// <summary>
    /// Declared static readonly rather than const because Path.Combine runs when the type
    /// initializes. It joins "{0}" and "{1}" with the platform's directory separator for
    /// string.Format, giving "{0}\{1}" on Windows.
    /// </summary>
    public static readonly string Paths_SettingsPathFragment = System.IO.Path.Combine("{0}", "{1}");

    /// <summary>
    /// Holds four placeholders, and its last segment joins two of them with a dot. On Windows,
    /// formatting it with "a", "b", "1" and "2" gives "a\b\1.2".
    /// </summary>
    public static readonly string Paths_SettingsPathFragment_Versioned = System.IO.Path.Combine("{0}", "{1}", "{2}.{3}");

    public const string Paths_X64RelativePath = "x64";

    public const string Paths_X86RelativePath = "x86";

    public const string Point_JsonDeserialization_InvalidKey1 = "Unexpected key '";

    public const string Point_JsonDeserialization_InvalidKey2 = "' found while reading a point.";

    public const string Rectangle_JsonDeserialization_InvalidKey1 = "Unexpected key '";

    public const string Rectangle_JsonDeserialization_InvalidKey2 = "' found while reading a rectangle.";

    public const string Size_JsonDeserialization_InvalidKey1 = "Unexpected key '";

    public const string Size_JsonDeserialization_InvalidKey2 = "' found while reading a size.";

    public const string WriteOperationNotSupported = "The collection is read-only.";

    /// <summary>
    /// The {0} placeholder must be filled with string.Format before the text is shown.
    /// </summary>
    public const string XmlNodeExtensions_ReadEncodedString_UnknownSchemeError = "Unknown encoding scheme '{0}'.";

    #endregion
  }
}
