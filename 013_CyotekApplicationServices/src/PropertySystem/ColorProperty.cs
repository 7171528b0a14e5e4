using System;
using System.Drawing;
using Cyotek.ApplicationServices.PropertySystem.Editors;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Implements a property which holds a <see cref="Color"/> value.
  /// </summary>
  public class ColorProperty : Property<Color>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorProperty"/> class.
    /// </summary>
    public ColorProperty()
      : this(null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public ColorProperty(string name)
      : this(name, Color.Empty)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    public ColorProperty(string name, Color defaultValue)
      : this(name, defaultValue, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="labelText">The label text.</param>
    public ColorProperty(string name, Color defaultValue, string labelText)
      : this(name, defaultValue, false, labelText)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    public ColorProperty(string name, Color defaultValue, bool isReadOnly)
      : this(name, defaultValue, isReadOnly, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    /// <param name="labelText">The label text.</param>
    public ColorProperty(string name, Color defaultValue, bool isReadOnly, string labelText)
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
      // The colour is edited through this editor type.
      return typeof(ColorPropertyEditor);
    }

    /// <summary>
    /// Loads this property value from the specified settings store
    /// </summary>
    /// <param name="storage">The settings store.</param>
    protected override void Load(ISettingsKey storage)
    {
      // Name is the settings key; an empty or null Name throws rather than reading an unnamed
      // entry.
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException(StringResourceLoader.LookupString(16359));
      }

      // If nothing is stored under Name, DefaultValue is used, which is Color.Empty when no
      // default was given.
      this.Value = storage.GetColor(this.Name, this.DefaultValue);
    }

    /// <summary>
    /// Saves this property value to the specified settings store
    /// </summary>
    /// <param name="storage">The settings store.</param>
    protected override void Save(ISettingsKey storage)
    {
      // Saving needs the same key as loading, so an empty Name throws here.
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException(StringResourceLoader.LookupString(16289));
      }

      // Written under Name so that Load can read the colour back.
      storage.SaveSetting(this.Name, this.Value);
    }

    #endregion
  }
}
