namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Describes an option for the specified open/save dialog filter.
  /// </summary>
  public class FileTypeFilterOption
  {
    #region Fields

    /// <summary>
    /// Both fields stay null after the parameterless constructor until a subclass sets them.
    /// </summary>
    private string[] _extensions;

    private string _name;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FileTypeFilterOption" /> class with default values.
    /// </summary>
    public FileTypeFilterOption()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileTypeFilterOption" /> class using the specified values.
    /// </summary>
    /// <param name="name">The friendly name of the file type, such as "JPEG image".</param>
    /// <param name="extensions">The supported extensions of the file type.</param>
    public FileTypeFilterOption(string name, string[] extensions)
      : this()
    {
      // Neither value is validated; a null name or a null or empty extension array is kept as
      // given.
      this.Name = name;
      // The array is stored by reference, so later changes to the caller's array show through
      // Extensions.
      this.Extensions = extensions;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileTypeFilterOption" /> class using the specified values.
    /// </summary>
    /// <param name="name">The friendly name of the file type, such as "JPEG image".</param>
    /// <param name="extension">The supported extension of the file type.</param>
    public FileTypeFilterOption(string name, string extension)
      : this(name, new[] {extension})
    {
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets the supported extensions for this file type.
    /// </summary>
    /// <value>The extensions.</value>
    public string[] Extensions
    {
      get { return _extensions; }
      protected set { _extensions = value; }
    }

    /// <summary>
    /// Gets the friendly name for the file type.
    /// </summary>
    /// <value>The name.</value>
    public string Name
    {
      get { return _name; }
      protected set { _name = value; }
    }

    #endregion
  }
}
