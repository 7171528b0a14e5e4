using System;
using Cyotek.ApplicationServices.PropertySystem.Editors;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Represents a <see cref="Byte"/> property.
  /// </summary>
  public class ByteProperty : ScalarProperty<byte>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteProperty"/> class.
    /// </summary>
    public ByteProperty()
      : this(null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public ByteProperty(string name)
      : this(name, 0)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    public ByteProperty(string name, byte defaultValue)
      : this(name, defaultValue, 0, 255)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="minimum">The minimum.</param>
    /// <param name="maximum">The maximum.</param>
    public ByteProperty(string name, byte defaultValue, byte minimum, byte maximum)
      : this(name, defaultValue, minimum, maximum, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="minimum">The minimum.</param>
    /// <param name="maximum">The maximum.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    public ByteProperty(string name, byte defaultValue, byte minimum, byte maximum, bool isReadOnly)
      : this(name, defaultValue, minimum, maximum, isReadOnly, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="minimum">The minimum.</param>
    /// <param name="maximum">The maximum.</param>
    /// <param name="labelText">The label text.</param>
    public ByteProperty(string name, byte defaultValue, byte minimum, byte maximum, string labelText)
      : this(name, defaultValue, minimum, maximum, false, labelText)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="minimum">The minimum.</param>
    /// <param name="maximum">The maximum.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    /// <param name="labelText">The label text.</param>
    public ByteProperty(string name, byte defaultValue, byte minimum, byte maximum, bool isReadOnly, string labelText)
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
      // The byte value is edited through this editor type; the minimum and maximum given to the
      // constructor are kept by the base class.
      return typeof(BytePropertyEditor);
    }

    /// <summary>
    /// Loads this property value from the specified settings store
    /// </summary>
    /// <param name="storage">The settings store.</param>
    protected override void Load(ISettingsKey storage)
    {
      // Name is the settings key, so an empty or null Name throws instead of reading an unnamed
      // entry.
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException(StringResourceLoader.LookupString(16323));
      }

      // A missing entry falls back to DefaultValue, which by default is 0 within the full 0 to 255
      // range.
      this.Value = storage.GetByte(this.Name, this.DefaultValue);
    }

    /// <summary>
    /// Saves this property value to the specified settings store
    /// </summary>
    /// <param name="storage">The settings store.</param>
    protected override void Save(ISettingsKey storage)
    {
      // Saving also needs a key; without one this throws before anything is written.
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException(StringResourceLoader.LookupString(15898));
      }

      // Stored under the same Name that Load reads, so a save followed by a load gives back the
      // same byte.
      storage.SaveSetting(this.Name, this.Value);
    }

    #endregion
  }
}
