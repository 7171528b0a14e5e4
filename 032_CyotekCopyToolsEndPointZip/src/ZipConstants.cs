/*
 * Holds the Zip end point's fixed strings: the names under which its settings are stored, the
 * text, extension and filter for choosing the archive, a help topic key, and the messages used in
 * exceptions and validation errors. A message containing {0} is a format string that takes one
 * argument.
 */
namespace Cyotek.CopyTools.EndPoint.Zip
{
  internal static class ZipConstants
  {
    #region Constants

    /// <summary>
    /// Stored values are read and written under these two attribute names, the second holding a
    /// ZipCopyFlags value.
    /// </summary>
    public const string CompressionLevelAttributeName = "compressionLevel";

    public const string CopyFlagsAttributeName = "zipFlags";

    public const string ProvideZipFileLocation = "Choose the Zip file to copy into";

    /// <summary>
    /// Given without a leading dot.
    /// </summary>
    public const string ZipFileExtension = "zip";

    /// <summary>
    /// Two pairs in the description|pattern form of a file dialog filter; the second pair lets any
    /// file be picked.
    /// </summary>
    public const string ZipFileFilter = "Zip Files (*.zip)|*.zip|All Files (*.*)|*.*";

    public const string ZipHelpTopic = "ENDPOINT_ZIP";

    #endregion
  }

  /// <summary>
  /// Messages of the Zip end point (the resource class is missing from the part).
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string EXCEPTION_IO_DIRECTORY_MISSING = "The folder of the Zip file has not been given.";

    public const string EXCEPTION_IO_FILE_NOT_FOUND = "Could not find '{0}' in the Zip file.";

    public const string EXCEPTION_IO_NOT_DIRECTORY = "'{0}' is not a folder.";

    public const string EXCEPTION_IO_NOT_FILE = "'{0}' is not a file.";

    public const string EXCEPTION_XML_ZIP_EXPECTED_SINGLE_PATH = "A Zip end point takes one file name only.";

    public const string EXCEPTION_XML_ZIP_MISSING_PATH = "The Zip end point has no file name.";

    public const string EXCEPTION_ZIP_SUPPORT_ZIP_OPERATIONS_ONLY = "Only files of another Zip file can be copied or moved directly.";

    public const string STATUS_FILE_SYSTEM_ZIP_ROOT = "";

    #endregion
  }

  /// <summary>
  /// Texts for validation failures shown to the user, as distinct from the exception messages
  /// above.
  /// </summary>
  internal static class Errors
  {
    #region Constants

    public const string FileReadOnly = "The Zip entry was opened for reading only.";

    public const string NoValidDestinationPath = "'{0}' is not a valid file name.";

    public const string NoZipLocation = "Please enter the name of the Zip file.";

    public const string SelfCopy = "The Zip file cannot be placed inside a source folder.";

    #endregion
  }
}
