using System;
using Cyotek.ApplicationServices;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Represents a <see cref="Boolean"/> property
  /// </summary>
  public class BooleanProperty : ScalarProperty<bool>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanProperty"/> class.
    /// </summary>
    public BooleanProperty()
      : this(null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public BooleanProperty(string name)
      : this(name, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    public BooleanProperty(string name, bool defaultValue)
      : this(name, defaultValue, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="labelText">The label text.</param>
    public BooleanProperty(string name, bool defaultValue, string labelText)
      : this(name, defaultValue, false, labelText)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    public BooleanProperty(string name, bool defaultValue, bool isReadOnly)
      : this(name, defaultValue, isReadOnly, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    /// <param name="labelText">The label text.</param>
    public BooleanProperty(string name, bool defaultValue, bool isReadOnly, string labelText)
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
      // The host creates this editor type to show the value as a check box.
      return typeof(BooleanPropertyEditor);
    }

    /// <summary>
    /// Loads this property value from the specified settings store
    /// </summary>
    /// <param name="storage">The settings store.</param>
    protected override void Load(ISettingsKey storage)
    {
      // Load and Save need a non-empty Name because it is the key in the settings store; an
      // unnamed property fails here before the store is touched.
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException(StringResourceLoader.LookupString(16349));
      }

      // If the store has no entry under Name, DefaultValue is used, so a first run shows the
      // constructor's default.
      this.Value = storage.GetBoolean(this.Name, this.DefaultValue);
    }

    /// <summary>
    /// Saves this property value to the specified settings store
    /// </summary>
    /// <param name="storage">The settings store.</param>
    protected override void Save(ISettingsKey storage)
    {
      // Same rule as Load: without a key there is nowhere to write the value.
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException(StringResourceLoader.LookupString(16307));
      }

      // The current Value is written under Name, which is the key Load reads back.
      storage.SaveSetting(this.Name, this.Value);
    }

    #endregion
  }
}
