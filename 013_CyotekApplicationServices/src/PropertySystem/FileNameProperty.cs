using System;
using Cyotek.ApplicationServices.PropertySystem.Editors;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Represents a <see cref="String"/> property which stores a file name. The property uses a <see cref="FileNamePropertyEditor"/> for the editor.
  /// </summary>
  public class FileNameProperty : StringProperty
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FileNameProperty"/> class.
    /// </summary>
    public FileNameProperty()
      : this(null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileNameProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public FileNameProperty(string name)
      : this(name, string.Empty)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileNameProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    public FileNameProperty(string name, string defaultValue)
      : this(name, defaultValue, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileNameProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    public FileNameProperty(string name, string defaultValue, bool isReadOnly)
      : this(name, defaultValue, isReadOnly, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileNameProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="labelText">The label text.</param>
    public FileNameProperty(string name, string defaultValue, string labelText)
      : this(name, defaultValue, false, labelText)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileNameProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    /// <param name="labelText">The label text.</param>
    public FileNameProperty(string name, string defaultValue, bool isReadOnly, string labelText)
      : base(name, defaultValue, isReadOnly, labelText)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the default extension to use.
    /// </summary>
    /// <value>
    /// The default extension.
    /// </value>
    public string DefaultExtension { get; set; }

    /// <summary>
    /// Gets or sets the dialog title.
    /// </summary>
    /// <value>
    /// The dialog title.
    /// </value>
    public string DialogTitle { get; set; }

    /// <summary>
    /// Gets or sets the filter.
    /// </summary>
    /// <value>
    /// The filter.
    /// </value>
    public string Filter { get; set; }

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
      // File paths are edited through this editor type. DefaultExtension, DialogTitle and Filter
      // are left null unless the caller sets them.
      return typeof(FileNamePropertyEditor);
    }

    #endregion
  }
}
