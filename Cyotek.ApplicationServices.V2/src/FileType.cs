/*
 * Gives file types default behaviour. Reading is offered as a fallback when the Load feature is
 * set and the file's extension matches a filter. Writing is offered when the Save feature is set
 * and the document's type is the default document type. The base Load and Save only check their
 * input, and CreateNew returns null, so derived types do the real work.
 */
using System;
using System.IO;
using System.Linq;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Base of the file types: the filters, features and default document type a file type
  /// declares, matched against file names and documents.
  /// </summary>
  public abstract class FileType : IFileType, IApplicationComponent
  {
    #region Constructors

    protected FileType(IApplication application)
    {
      this.Application = application;
      // Starts as an empty array, so GetFilterOption and MatchesExtension never meet a null array.
      this.Filters = new FileTypeFilterOption[0];
    }

    #endregion

    #region Properties

    public IApplication Application { get; set; }

    public Guid DefaultDocumentType { get; protected set; }

    public FileTypeFeatures Features { get; protected set; }

    public FileTypeFilterOption[] Filters { get; protected set; }

    #endregion

    #region Methods

    public virtual object CreateNew()
    {
      return null;
    }

    public FileTypeFilterOption GetFilterOption(string name)
    {
      return this.Filters.FirstOrDefault(filter => string.Equals(filter.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    public virtual FileTypeReadInfo GetReadInfo(string fileName)
    {
      // A file whose extension is one of the filters can be read, as a fallback reader.
      return (this.Features & FileTypeFeatures.Load) != 0 && this.MatchesExtension(fileName) ? FileTypeReadInfo.SecondaryRead : FileTypeReadInfo.CannotRead;
    }

    public virtual FileTypeWriteInfo GetWriteInfo(IDocument document)
    {
      // Example: a document whose TypeId equals DefaultDocumentType gets PreferredWrite only if
      // Features includes Save; any other document gets CannotWrite.
      return (this.Features & FileTypeFeatures.Save) != 0 && document.TypeId == this.DefaultDocumentType ? FileTypeWriteInfo.PreferredWrite : FileTypeWriteInfo.CannotWrite;
    }

    public virtual FileTypeLoadResult Load(string fileName, ProgressEventHandler progressCallback)
    {
      if (!File.Exists(fileName))
      {
        throw new FileNotFoundException("File not found.", fileName);
      }

      // Reports success for the default document type, with null as the third argument; nothing is
      // read here.
      return new FileTypeLoadResult(OpenFileResult.Loaded, this.DefaultDocumentType, null);
    }

    public virtual void Save(IDocument document, SerializationContext serializationContext, string fileName, ProgressEventHandler progressCallback)
    {
      if (document == null)
      {
        throw new ArgumentNullException(nameof(document));
      }
    }

    protected bool MatchesExtension(string fileName)
    {
      string extension;

      extension = Path.GetExtension(fileName);

      // Compares the extensions of the filter patterns: "*.txt" gives ".txt", which matches
      // "notes.TXT" ignoring case. A file name without an extension never matches.
      return !string.IsNullOrEmpty(extension) && this.Filters.Any(filter => filter.Extensions.Any(pattern => string.Equals(Path.GetExtension(pattern), extension, StringComparison.OrdinalIgnoreCase)));
    }

    #endregion
  }
}
