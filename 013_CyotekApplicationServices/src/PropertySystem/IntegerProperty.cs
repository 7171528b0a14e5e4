using System;
using Cyotek.ApplicationServices.PropertySystem.Editors;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Represents a <see cref="Int32"/> property.
  /// </summary>
  public class IntegerProperty : ScalarProperty<int>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public IntegerProperty(string name)
      : this(name, 0)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    public IntegerProperty(string name, int defaultValue)
      : this(name, defaultValue, Int32.MinValue, Int32.MaxValue)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="minimum">The minimum.</param>
    /// <param name="maximum">The maximum.</param>
    /// <param name="labelText">The label text.</param>
    public IntegerProperty(string name, int defaultValue, int minimum, int maximum, string labelText)
      : this(name, defaultValue, minimum, maximum, false, labelText)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="minimum">The minimum.</param>
    /// <param name="maximum">The maximum.</param>
    public IntegerProperty(string name, int defaultValue, int minimum, int maximum)
      : this(name, defaultValue, minimum, maximum, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="minimum">The minimum.</param>
    /// <param name="maximum">The maximum.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    public IntegerProperty(string name, int defaultValue, int minimum, int maximum, bool isReadOnly)
      : this(name, defaultValue, minimum, maximum, isReadOnly, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="minimum">The minimum.</param>
    /// <param name="maximum">The maximum.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    /// <param name="labelText">The label text.</param>
    public IntegerProperty(string name, int defaultValue, int minimum, int maximum, bool isReadOnly, string labelText)
      : base(name, defaultValue, minimum, maximum, isReadOnly, labelText)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerProperty"/> class.
    /// </summary>
    public IntegerProperty()
      : this(null)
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
      // The integer is edited through this editor type. The short constructors allow the whole
      // Int32.MinValue to Int32.MaxValue range.
      return typeof(IntegerPropertyEditor);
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
        throw new InvalidOperationException(StringResourceLoader.LookupString(15934));
      }

      // A missing entry falls back to DefaultValue, which is 0 unless the constructor was given
      // another default.
      this.Value = storage.GetInt32(this.Name, this.DefaultValue);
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
        throw new InvalidOperationException(StringResourceLoader.LookupString(16082));
      }

      // Written under Name so that Load can read the value back.
      storage.SaveSetting(this.Name, this.Value);
    }

    #endregion
  }
}
