/*
 * Defines a 64-bit integer property. Unless given other values, it defaults to 0 with limits
 * spanning all of long, and every constructor chains into the scalar base. GetEditorType selects
 * the long editor. Load and Save read and write the value under Name in a settings key, and both
 * throw InvalidOperationException when Name is null or empty.
 */
using System;
using Cyotek.ApplicationServices.PropertySystem.Editors;

namespace Cyotek.ApplicationServices.PropertySystem
{
  public class LongProperty : ScalarProperty<long>
  {
    #region Constructors

    public LongProperty(string name)
      : this(name, 0)
    { }

    /// <summary>
    /// Without explicit limits, the range is long.MinValue to long.MaxValue.
    /// </summary>
    public LongProperty(string name, long defaultValue)
      : this(name, defaultValue, long.MinValue, long.MaxValue)
    { }

    public LongProperty(string name, long defaultValue, long minimum, long maximum)
      : this(name, defaultValue, minimum, maximum, false)
    { }

    public LongProperty(string name, long defaultValue, long minimum, long maximum, bool isReadOnly)
      : this(name, defaultValue, minimum, maximum, isReadOnly, null)
    { }

    /// <summary>
    /// Leaves Name null, so Load and Save throw while it stays that way.
    /// </summary>
    public LongProperty()
      : this(null)
    { }

    public LongProperty(string name, long defaultValue, long minimum, long maximum, string labelText)
      : this(name, defaultValue, minimum, maximum, false, labelText)
    { }

    public LongProperty(string name, long defaultValue, long minimum, long maximum, bool isReadOnly, string labelText)
      : base(name, defaultValue, minimum, maximum, isReadOnly, labelText)
    { }
    #endregion Constructors

    #region Instance Methods

    protected override Type GetEditorType()
    {
      return typeof(LongPropertyEditor);
    }

    protected override void Load(ISettingsKey storage)
    {
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException("Property name cannot be null.");
      }

      // DefaultValue is passed as the fallback to GetInt64, not the current value.
      this.Value = storage.GetInt64(this.Name, this.DefaultValue);
    }

    protected override void Save(ISettingsKey storage)
    {
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException("Property name cannot be null.");
      }

      storage.SaveSetting(this.Name, this.Value);
    }

    #endregion Instance Methods
  }
}
