using System;
using Cyotek.ApplicationServices.PropertySystem.Editors;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Represents a String property which stores a folder name. The property uses a <see cref="FolderNamePropertyEditor"/> for the editor.
  /// </summary>
  public class FolderNameProperty : StringProperty
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FolderNameProperty"/> class.
    /// </summary>
    public FolderNameProperty()
      : this(null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FolderNameProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public FolderNameProperty(string name)
      : this(name, string.Empty)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FolderNameProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    public FolderNameProperty(string name, string defaultValue)
      : this(name, defaultValue, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FolderNameProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    public FolderNameProperty(string name, string defaultValue, bool isReadOnly)
      : this(name, defaultValue, isReadOnly, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FolderNameProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="labelText">The label text.</param>
    public FolderNameProperty(string name, string defaultValue, string labelText)
      : this(name, defaultValue, false, labelText)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FolderNameProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    /// <param name="labelText">The label text.</param>
    public FolderNameProperty(string name, string defaultValue, bool isReadOnly, string labelText)
      : base(name, defaultValue, isReadOnly, labelText)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the type of the editor used to modify the property value.
    /// </summary>
    /// <returns>
    /// The type of the editor used to modify the property value.
    /// </returns>
    protected override Type GetEditorType()
    {
      // Folder paths are edited through this editor type. Loading and saving are inherited
      // unchanged from StringProperty.
      return typeof(FolderNamePropertyEditor);
    }

    #endregion
  }
}
