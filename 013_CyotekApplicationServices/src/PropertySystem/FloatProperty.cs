using System;
using Cyotek.ApplicationServices.PropertySystem.Editors;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Represents a <see cref="Single"/> property
  /// </summary>
  public class FloatProperty : ScalarProperty<float>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public FloatProperty(string name)
      : this(name, 0)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    public FloatProperty(string name, float defaultValue)
      : this(name, defaultValue, Single.MinValue, Single.MaxValue)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="minimum">The minimum.</param>
    /// <param name="maximum">The maximum.</param>
    public FloatProperty(string name, float defaultValue, float minimum, float maximum)
      : this(name, defaultValue, minimum, maximum, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="minimum">The minimum.</param>
    /// <param name="maximum">The maximum.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    public FloatProperty(string name, float defaultValue, float minimum, float maximum, bool isReadOnly)
      : this(name, defaultValue, minimum, maximum, isReadOnly, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatProperty"/> class.
    /// </summary>
    public FloatProperty()
      : this(null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="minimum">The minimum.</param>
    /// <param name="maximum">The maximum.</param>
    /// <param name="labelText">The label text.</param>
    public FloatProperty(string name, float defaultValue, float minimum, float maximum, string labelText)
      : this(name, defaultValue, minimum, maximum, false, labelText)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="minimum">The minimum.</param>
    /// <param name="maximum">The maximum.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    /// <param name="labelText">The label text.</param>
    public FloatProperty(string name, float defaultValue, float minimum, float maximum, bool isReadOnly, string labelText)
      : base(name, defaultValue, minimum, maximum, isReadOnly, labelText)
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
      // The single-precision value is edited through this editor type.
      return typeof(FloatPropertyEditor);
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
        throw new InvalidOperationException(StringResourceLoader.LookupString(15938));
      }

      // A missing entry falls back to DefaultValue. With the short constructors the range is the
      // whole Single.MinValue to Single.MaxValue span.
      this.Value = storage.GetFloat(this.Name, this.DefaultValue);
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
        throw new InvalidOperationException(StringResourceLoader.LookupString(15974));
      }

      // Written under Name so that Load can read the value back.
      storage.SaveSetting(this.Name, this.Value);
    }

    #endregion
  }
}
