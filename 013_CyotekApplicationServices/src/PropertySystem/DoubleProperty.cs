using System;
using Cyotek.ApplicationServices.PropertySystem.Editors;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Represents a <see cref="Double"/> property
  /// </summary>
  public class DoubleProperty : ScalarProperty<double>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DoubleProperty" /> class.
    /// </summary>
    public DoubleProperty()
      : this(null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DoubleProperty" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public DoubleProperty(string name)
      : this(name, 0)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DoubleProperty" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    public DoubleProperty(string name, double defaultValue)
      : this(name, defaultValue, Double.MinValue, Double.MaxValue)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DoubleProperty" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="minimum">The minimum.</param>
    /// <param name="maximum">The maximum.</param>
    public DoubleProperty(string name, double defaultValue, double minimum, double maximum)
      : this(name, defaultValue, minimum, maximum, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DoubleProperty" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="minimum">The minimum.</param>
    /// <param name="maximum">The maximum.</param>
    /// <param name="isReadOnly">if set to <c>true</c> this instance is read only.</param>
    public DoubleProperty(string name, double defaultValue, double minimum, double maximum, bool isReadOnly)
      : this(name, defaultValue, minimum, maximum, isReadOnly, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DoubleProperty" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="minimum">The minimum.</param>
    /// <param name="maximum">The maximum.</param>
    /// <param name="labelText">The label text.</param>
    public DoubleProperty(string name, double defaultValue, double minimum, double maximum, string labelText)
      : this(name, defaultValue, minimum, maximum, false, labelText)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DoubleProperty" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="minimum">The minimum.</param>
    /// <param name="maximum">The maximum.</param>
    /// <param name="isReadOnly">if set to <c>true</c> this instance is read only.</param>
    /// <param name="labelText">The label text.</param>
    public DoubleProperty(string name, double defaultValue, double minimum, double maximum, bool isReadOnly, string labelText)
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
      // The decimal value is edited through this editor type.
      return typeof(DoublePropertyEditor);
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
        throw new InvalidOperationException(StringResourceLoader.LookupString(16175));
      }

      // A missing entry falls back to DefaultValue. With the short constructors the allowed range
      // is the whole Double.MinValue to Double.MaxValue span.
      this.Value = storage.GetDouble(this.Name, this.DefaultValue);
    }

    /// <summary>
    /// Writes the current value under Name so that Load can read it back.
    /// </summary>
    protected override void Save(ISettingsKey storage)
    {
      // Saving needs the same key as loading, so an empty Name throws here.
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException(StringResourceLoader.LookupString(15098));
      }

      storage.SaveSetting(this.Name, this.Value);
    }

    #endregion
  }
}
