using System;
using Cyotek.ApplicationServices.Windows.Forms.PropertySystem;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Provides a concrete <see cref="Type"/> for the <see cref="SelectProperty{T}"/> where the Value is the type of <see cref="Int32"/>.
  /// </summary>
  public class IntegerSelectProperty : SelectProperty<int>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerSelectProperty"/> class.
    /// </summary>
    public IntegerSelectProperty()
      : this(null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerSelectProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public IntegerSelectProperty(string name)
      : this(name, 0)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerSelectProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    public IntegerSelectProperty(string name, int defaultValue)
      : this(name, defaultValue, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerSelectProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="labelText">The label text.</param>
    public IntegerSelectProperty(string name, int defaultValue, string labelText)
      : this(name, defaultValue, false, labelText)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerSelectProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    /// <param name="labelText">The label text.</param>
    public IntegerSelectProperty(string name, int defaultValue, bool isReadOnly, string labelText)
      : base(name, defaultValue, isReadOnly, labelText)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the value of this property.
    /// </summary>
    /// <returns>
    /// The value whose type is represented by the <see cref="Property.PropertyType"/> property.
    /// </returns>
    public override int Value
    {
      get
      {
        return base.Value;
      }

      set
      {
        // Every assigned value goes through Convert.ToInt32 before it is kept as the stored value.
        this.PropertyValue = Convert.ToInt32(value);
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Loads this property value from the specified settings store
    /// </summary>
    /// <param name="storage">The settings store.</param>
    protected override void Load(ISettingsKey storage)
    {
      // Name is the settings key; an empty or null Name throws before the store is read.
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException(StringResourceLoader.LookupString(16369));
      }

      // The selection is stored as an Int32; when no entry exists, DefaultValue is used, which is
      // 0 unless the constructor was given another default.
      this.Value = storage.GetInt32(this.Name, this.DefaultValue);
    }

    #endregion
  }
}
