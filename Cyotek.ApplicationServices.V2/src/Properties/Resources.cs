/*
 * Holds constant strings used as exception messages, format strings and the names carrying the Nbt
 * prefix. The entries whose values contain {0} expect one value when formatted with string.Format.
 * Two entries with Exception or Null in their names hold a single lowercase word instead of a
 * sentence.
 */
namespace Cyotek.ApplicationServices.Properties
{
  /// <summary>
  /// Messages and cache key names of the application-services core (the original resource class
  /// was not kept).
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string DocumentCancelEventArgs_NullDocument = "The document cannot be null.";

    public const string DocumentNotContainedException = "The document is not part of this collection.";

    public const string FileNameRegistry = "Documents";

    /// <summary>
    /// The {0} placeholder takes one value when the message is formatted.
    /// </summary>
    public const string GenericDocumentNotFoundException = "No document type is registered for '{0}'.";

    public const string MissingDocumentTypeException = "The type does not have a DocumentType attribute.";

    public const string NbtDescription = "Description";

    public const string NbtIcon = "Icon";

    public const string NbtName = "Name";

    public const string NbtNewDocumentDesignerTypeName = "NewDocumentDesignerTypeName";

    public const string NbtTitle = "Title";

    public const string NbtTypeID = "TypeId";

    public const string NbtTypeName = "TypeName";

    public const string NbtUserCreatable = "UserCreatable";

    public const string NullDocumentException = "document";

    public const string PackageManager_NullApplication = "application";

    public const string ReadOnlyId = "The identifier cannot be changed once set.";

    public const string WindowCancelEventArgs_WindowObjectIsNull = "The window cannot be null.";

    #endregion

    #region Nested Types

    /// <summary>
    /// Further exception messages; Exception_DocumentAlreadyExists takes one format value, and
    /// Exception_DocumentIsInvalid takes none.
    /// </summary>
    internal static class Strings
    {
      public const string Exception_DocumentAlreadyExists = "The document '{0}' is already open.";

      public const string Exception_DocumentIsInvalid = "The document is not valid.";
    }

    #endregion
  }
}
