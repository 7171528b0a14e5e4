using System;
using System.Drawing;
using Cyotek.ApplicationServices.PropertySystem.Editors;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Represents a property which holds font data.
  /// </summary>
  public class FontProperty : Property<Font>
  {
    #region Instance Fields

    private bool _fixedOnly;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FontProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public FontProperty(string name)
      : this(name, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FontProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    public FontProperty(string name, Font defaultValue)
      : this(name, defaultValue, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FontProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    public FontProperty(string name, Font defaultValue, bool isReadOnly)
      : base(name, defaultValue, isReadOnly)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FontProperty"/> class.
    /// </summary>
    public FontProperty()
      : this(null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FontProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="labelText">The label text.</param>
    public FontProperty(string name, Font defaultValue, string labelText)
      : this(name, defaultValue, false, labelText)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FontProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    /// <param name="labelText">The label text.</param>
    public FontProperty(string name, Font defaultValue, bool isReadOnly, string labelText)
      : base(name, defaultValue, isReadOnly, labelText)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether only fixed fonts are returned.
    /// </summary>
    /// <value>
    /// <see langword="true "/> if only fixed fonts are returned; otherwise, <see langword="false"/>.
    /// </value>
    public bool FixedOnly
    {
      get
      {
        // FixedOnly is kept here for the editor to read; it is not part of the stored value.
        return _fixedOnly;
      }

      set
      {
        _fixedOnly = value;
      }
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
      // The font is edited through this editor type.
      return typeof(FontPropertyEditor);
    }

    /// <summary>
    /// Loads this property value from the specified settings store
    /// </summary>
    /// <param name="storage">The settings store.</param>
    protected override void Load(ISettingsKey storage)
    {
      // Name is the settings key; an empty or null Name throws before the store is read.
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException(StringResourceLoader.LookupString(15984));
      }

      // A missing entry gives DefaultValue, which is null when no default font was given.
      this.Value = storage.GetFont(this.Name, this.DefaultValue);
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
        throw new InvalidOperationException(StringResourceLoader.LookupString(15880));
      }

      // Written under Name so that Load can read the font back.
      storage.SaveSetting(this.Name, this.Value);
    }

    #endregion
  }
}
