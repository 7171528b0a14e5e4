// Messages and names the 109 files use that no resource file of the part holds.

namespace Cyotek.Spriter
{
  /// <summary>
  /// These are constants, so the text is fixed at compile time and no culture lookup happens.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string ERROR_DOCUMENT_INVALID_ROOT = "The document is not a Spriter project.";

    public const string ERROR_DUPLICATE_SPRITE = "The project already holds this sprite.";

    public const string ERROR_MUST_BE_TEMPORARY = "A temporary image cannot be the source of another image.";

    /// <summary>
    /// Composite format: string.Format with 48 gives "Unknown colour depth 48.".
    /// </summary>
    public const string ERROR_UNKNOWN_COLOR_DEPTH = "Unknown colour depth {0}.";

    public const string Errors_LoadedFileIsNotValid = "The file is not a valid Spriter project.";

    /// <summary>
    /// A character class matching any one character outside ASCII letters, digits, underscore and
    /// hyphen; in "my sprite.png" it matches the space and the dot.
    /// </summary>
    public const string REGEX_INVALID_CLASS_NAME_CHARACTERS = "[^A-Za-z0-9_-]";

    #endregion
  }

  internal static class CoreResources
  {
    #region Constants

    /// <summary>
    /// {0} takes the depth, as in ERROR_UNKNOWN_COLOR_DEPTH.
    /// </summary>
    public const string ReadDataFromXmlNode_NotSupported = "Image data of colour depth {0} is not supported.";

    public const string ReadProjectProperties_InvalidData = "The project has no root element.";

    #endregion
  }

  internal static class Strings
  {
    #region Constants

    public const string InvalidOrientation = "The orientation is not valid.";

    #endregion
  }

  internal static class Constants
  {
    #region Constants

    /// <summary>
    /// The same number as XmlProjectStrings.CurrentVersion, but held as an int; nothing ties the
    /// two together.
    /// </summary>
    public const int FileVersion = 2;

    #endregion
  }
}
