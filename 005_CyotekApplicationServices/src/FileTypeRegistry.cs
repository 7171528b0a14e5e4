/*
 * Keeps a registry of file type handlers, which the base registry stores as runtime type handles,
 * and turns them into IFileType instances the first time any lookup runs. The lookup methods
 * search that instance list by extension, by filter name, by concrete type, or by read or write
 * priority. The two filter methods build file-dialog filter strings and cache them until another
 * handler is loaded. Inserting a type after the instances exist creates its instance at once and
 * clears both filter caches; before that, InitializeFileTypeCache creates all instances together.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  // http://msdn.microsoft.com/en-au/library/aa302358.aspx
  public class FileTypeRegistry : ComponentRegistry<IFileType>, IFileTypeRegistry
  {
    #region Fields

    /// <summary>
    /// Handler instances in registration order; null until InitializeFileTypeCache runs, which is
    /// how the class tells whether loading has happened.
    /// </summary>
    private List<IFileType> _commonFileTypes;

    /// <summary>
    /// Cached open-dialog filter; LoadFileType sets it to null so the next call rebuilds it.
    /// </summary>
    private string _openDocumentFilter;

    /// <summary>
    /// Save-as filters cached per document TypeId; created on first use and cleared whenever a
    /// handler loads.
    /// </summary>
    private IDictionary<Guid, string> _saveDocumentFilter;

    #endregion

    #region Constructors

    public FileTypeRegistry(IApplication application)
      : base(application, "FileTypes")
    {
    }

    protected FileTypeRegistry()
    {
    }

    #endregion

    #region Methods

    public IFileType GetFileTypeForExtension(string extension)
    {
      IFileType result;
      int i;

      this.InitializeFileTypeCache();

      result = null;
      i = 0;
      // The break below only leaves the inner filter loop, so the outer loop keeps scanning and a
      // later handler listing the same extension replaces an earlier match. Array.IndexOf uses
      // default string equality, so the extension must match exactly, including case.
      while (i < _commonFileTypes.Count)
      {
        FileTypeFilterOption[] filters;

        filters = _commonFileTypes[i].Filters;

        if (filters != null)
        {
          int j;

          j = 0;
          while (j < filters.Length)
          {
            if (Array.IndexOf(filters[j].Extensions, extension) != -1)
            {
              result = _commonFileTypes[i];
              break;
            }

            j++;
          }
        }

        i++;
      }

      return result;
    }

    public IFileType GetFileTypeForName(string name)
    {
      FileTypeFilterOption filter;

      return this.GetFileTypeForName(name, out filter);
    }

    /// <summary>
    /// Returns the first handler whose GetFilterOption recognises name, with that option in
    /// filterOption; both stay null when no handler matches.
    /// </summary>
    public IFileType GetFileTypeForName(string name, out FileTypeFilterOption filterOption)
    {
      IFileType result;
      int i;

      this.InitializeFileTypeCache();

      filterOption = null;
      result = null;
      i = 0;
      while (i < _commonFileTypes.Count)
      {
        IFileType fileType;

        fileType = _commonFileTypes[i];
        filterOption = fileType.GetFilterOption(name);

        if (filterOption != null)
        {
          result = fileType;
          break;
        }
        i++;
      }
      return result;
    }

    public virtual string GetOpenDocumentFilter()
    {
      string result;

      result = _openDocumentFilter;

      // A null or empty cached value counts as absent, so the filter is rebuilt after a handler
      // load resets it.
      if (string.IsNullOrEmpty(result))
      {
        FileDialogFilterBuilder filterBuilder;
        int i;

        this.InitializeFileTypeCache();

        filterBuilder = new FileDialogFilterBuilder();
        i = 0;
        while (i < _commonFileTypes.Count)
        {
          IFileType fileType;

          fileType = _commonFileTypes[i];

          // Only readable, non-hidden handlers contribute; each filter option becomes one dialog
          // entry, then an all-files entry and a combined entry are appended.
          if ((fileType.Features & FileTypeFeatures.CanRead) != 0)
          {
            if ((fileType.Features & FileTypeFeatures.Hidden) == 0)
            {
              FileTypeFilterOption[] filters;

              filters = fileType.Filters;

              if (filters != null)
              {
                int j;

                for (j = 0; j < filters.Length; j++)
                {
                  FileTypeFilterOption filter;

                  filter = filters[j];

                  filterBuilder.Add(filter.Name, filter.Extensions);
                }
              }
            }
          }

          i++;
        }

        filterBuilder.AddAllFiles();
        filterBuilder.AddCombined();

        result = filterBuilder.ToString();

        _openDocumentFilter = result;
      }

      return result;
    }

    public virtual string GetSaveDocumentAsFilter(IDocument document)
    {
      string result;

      if (_saveDocumentFilter == null)
      {
        _saveDocumentFilter = new Dictionary<Guid, string>();
      }

      // Keyed on document.TypeId alone, so the first document of each type decides the string
      // reused for later documents of that type.
      if (!_saveDocumentFilter.TryGetValue(document.TypeId, out result))
      {
        FileDialogFilterBuilder filterBuilder;
        int i;

        this.InitializeFileTypeCache();

        filterBuilder = new FileDialogFilterBuilder();
        i = 0;

        while (i < _commonFileTypes.Count)
        {
          IFileType fileType;

          fileType = _commonFileTypes[i];

          if ((fileType.Features & FileTypeFeatures.CanWrite) != 0)
          {
            FileTypeWriteInfo writeInfo;

            writeInfo = fileType.GetWriteInfo(document);

            // A handler needs both the CanWrite feature flag and a positive GetWriteInfo answer
            // for this document; unlike the open filter, no combined entry is added.
            if (writeInfo.CanWrite)
            {
              FileTypeFilterOption[] filters;

              filters = fileType.Filters;

              if (filters != null)
              {
                int j;

                for (j = 0; j < filters.Length; j++)
                {
                  FileTypeFilterOption filter;

                  filter = filters[j];

                  filterBuilder.Add(filter.Name, filter.Extensions);
                }
              }
            }
          }

          i++;
        }

        filterBuilder.AddAllFiles();

        result = filterBuilder.ToString();

        _saveDocumentFilter.Add(document.TypeId, result);
      }

      return result;
    }

    protected override void InsertItem(int index, RuntimeTypeHandle item)
    {
      base.InsertItem(index, item);

      // Before the instance list exists, inserted types are only recorded and
      // InitializeFileTypeCache instantiates them later, so each type is instantiated once.
      if (_commonFileTypes != null)
      {
        this.LoadFileType(item);
      }
    }

    private void LoadFileType(RuntimeTypeHandle type)
    {
      Type currentType;

      currentType = Type.GetTypeFromHandle(type);

      // A type that fails to instantiate is logged and skipped, leaving the caches untouched, so
      // it never shows up in lookups.
      try
      {
        _commonFileTypes.Add(ApplicationSupport.CreateInstance<IFileType>(currentType, this.Application));

        _openDocumentFilter = null;
        if (_saveDocumentFilter != null)
        {
          _saveDocumentFilter.Clear();
        }
      }
      catch (Exception ex)
      {
        ApplicationSupport.WriteErrorLog(this.Application, string.Format("Unable to load {0}. {1}", currentType.FullName, ex.GetBaseException().Message));
      }
    }

    public IFileType GetFileType(Type type)
    {
      this.InitializeFileTypeCache();

      // Compares the exact runtime type, so a subclass of type does not match; returns null when
      // nothing matches.
      return _commonFileTypes.Find(fileType => fileType.GetType() == type);
    }

    private void InitializeFileTypeCache()
    {
      if (_commonFileTypes == null)
      {
        _commonFileTypes = new List<IFileType>();

        // Enumerating this yields the base registry's type handles, not the IFileType instances
        // returned by the enumerator below.
        foreach (RuntimeTypeHandle type in this)
        {
          this.LoadFileType(type);
        }
      }
    }
    public IFileType GetPreferredReadFileType(string fileName)
    {
      IFileType result;
      int i;
      byte priority;

      this.InitializeFileTypeCache();

      result = null;
      priority = 0;
      for (i = 0; i < _commonFileTypes.Count; i++)
      {
        IFileType fileType;
        FileTypeReadInfo readInfo;

        fileType = _commonFileTypes[i];
        readInfo = fileType.GetReadInfo(fileName);

        if (readInfo.CanRead)
        {
          // The result null check lets a priority-0 reader win when it is the first one found; the
          // strict comparison keeps the earlier handler on ties. Example: readable handlers with
          // priorities 0, 5 and 5 select the second one.
          if (result == null || (readInfo.Priority > priority))
          {
            result = fileType;
            priority = readInfo.Priority;
          }
        }
      }

      return result;
    }

    public IFileType GetPreferredWriteFileType(IDocument document)
    {
      IFileType result;
      int i;
      byte priority;

      this.InitializeFileTypeCache();

      result = null;
      priority = 0;
      for (i = 0; i < _commonFileTypes.Count; i++)
      {
        IFileType fileType;
        FileTypeWriteInfo writeInfo;

        fileType = _commonFileTypes[i];
        writeInfo = fileType.GetWriteInfo(document);

        if (writeInfo.CanWrite)
        {
          // Same rule as for reading: highest priority wins, and on ties the earlier handler wins.
          if (result == null || (writeInfo.Priority > priority))
          {
            result = fileType;
            priority = writeInfo.Priority;
          }
        }
      }

      return result;
    }

    // http://www.codeproject.com/Development/DeveloperArticle_AddInFramework.asp
    IEnumerator<IFileType> IEnumerable<IFileType>.GetEnumerator()
    {
      // Enumerating the registry as IEnumerable<IFileType> first forces loading, then yields
      // instances in registration order.
      int i;

      this.InitializeFileTypeCache();

      i = 0;

      while (i < _commonFileTypes.Count)
      {
        yield return _commonFileTypes[i];
        i++;
      }
    }

    #endregion
  }
}
