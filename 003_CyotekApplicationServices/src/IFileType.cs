/*
 * One file format, described by its default document type Guid, its feature flags and its filter
 * options. It reports read information for a file name and write information for a document,
 * creates new content, and loads or saves files, taking a progress callback in both cases.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface IFileType
  {
    #region  Properties

    Guid DefaultDocumentType { get; }

    FileTypeFeatures Features { get; }

    FileTypeFilterOption[] Filters { get; }
    #endregion

    #region  Methods

    FileTypeReadInfo GetReadInfo(string fileName);

    FileTypeWriteInfo GetWriteInfo(IDocument document);

    object CreateNew();

    FileTypeFilterOption GetFilterOption(string name);

    FileTypeLoadResult Load(string fileName, ProgressEventHandler progressCallback);

    void Save(IDocument document, SerializationContext serializationContext, string fileName, ProgressEventHandler progressCallback);
    #endregion
  }
}
