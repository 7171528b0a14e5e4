using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides necessary context for file serialization.
  /// </summary>
  public sealed class SerializationContext
  {
    #region Fields

    /// <summary>
    /// All three fields are readonly, so a context never changes after construction; use the copy
    /// constructor to get one with a different file name.
    /// </summary>
    private readonly string _fileName;
    private readonly FileTypeFilterOption _filterOption;
    private readonly IFileType _type;

    #endregion //Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SerializationContext"/> class.
    /// </summary>
    /// <param name="type">The file type being serialized.</param>
    /// <param name="filterOption">The filter option being written.</param>
    /// <param name="fileName">The name of the file being serialized.</param>
    public SerializationContext(IFileType type, FileTypeFilterOption filterOption, string fileName)
    {
      _type = type;
      _filterOption = filterOption;
      _fileName = fileName;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SerializationContext"/> class.
    /// </summary>
    /// <param name="serializationContext">The serialization context.</param>
    /// <param name="fileName">The name of the file being serialized.</param>
    public SerializationContext(SerializationContext serializationContext, string fileName)
      : this(serializationContext.Type, serializationContext.FilterOption, fileName)
    {
    }

    #endregion //Constructors

    #region Properties

    /// <summary>
    /// Gets the name of the file being serialized.
    /// </summary>
    /// <value>The name of the file.</value>
    public string FileName
    {
      get
      {
        return _fileName;
      }
    }

    /// <summary>
    /// Gets the filter option to be written.
    /// </summary>
    /// <value>The filter option to be written.</value>
    public FileTypeFilterOption FilterOption
    {
      get
      {
        return _filterOption;
      }
    }

    /// <summary>
    /// Gets the file type being serialized.
    /// </summary>
    /// <value>The file type being serialized.</value>
    public IFileType Type
    {
      get
      {
        return _type;
      }
    }

    #endregion //Properties
  }
}
