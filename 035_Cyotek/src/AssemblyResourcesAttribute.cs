using System;

namespace Cyotek
{
  /// <summary>
  /// Stores assembly resources information
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly)]
  public sealed class AssemblyResourcesAttribute : Attribute
  {
    #region Fields
    /// <summary>
    /// The file name is resolved beside the assembly and read for the native bitmap resources used
    /// as About images.
    /// </summary>
    private readonly String _fileName;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="AssemblyResourcesAttribute"/> class.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    public AssemblyResourcesAttribute(String fileName)
    {
      _fileName = fileName;
    }
    #endregion

    #region Actions
    /// <summary>
    /// Gets the name of the file.
    /// </summary>
    /// <value>The name of the file.</value>
    public String FileName
    {
      get { return _fileName; }
    }
    #endregion
  }
}
