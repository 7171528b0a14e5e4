/*
 * A registry of file formats that can be searched by type, extension or name. It chooses a
 * preferred reader from a file name and a preferred writer from a document, and builds the filter
 * strings for open and save-as.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  public interface IFileTypeRegistry : IComponentRegistry, IApplicationComponent, IEnumerable<IFileType>
  {
    #region  Methods

    IFileType GetFileType(System.Type commandType);

    IFileType GetFileTypeForExtension(string extension);

    IFileType GetFileTypeForName(string name);

    IFileType GetFileTypeForName(string name, out FileTypeFilterOption filterOption);

    IFileType GetPreferredReadFileType(string fileName);

    IFileType GetPreferredWriteFileType(IDocument document);

    string GetOpenDocumentFilter();

    string GetSaveDocumentAsFilter(IDocument document);
    #endregion
  }
}
