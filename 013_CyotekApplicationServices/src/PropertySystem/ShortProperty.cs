/*
 * Defines a 16-bit integer property. Unless given other values, it defaults to 0 with limits
 * spanning all of short, and every constructor chains into the scalar base. GetEditorType selects
 * the short editor. Load reads the value from a settings key through GetInt16 with DefaultValue as
 * the fallback, and Save writes it back under the same Name. Both throw InvalidOperationException
 * when Name is null or empty.
 */
using System;
using Cyotek.ApplicationServices.PropertySystem.Editors;

namespace Cyotek.ApplicationServices.PropertySystem
{
  public class ShortProperty : ScalarProperty<short>
  {
    #region Constructors

    public ShortProperty(string name)
      : this(name, 0)
    { }

    /// <summary>
    /// Without explicit limits, the range is short.MinValue to short.MaxValue.
    /// </summary>
    public ShortProperty(string name, short defaultValue)
      : this(name, defaultValue, short.MinValue, short.MaxValue)
    { }

    public ShortProperty(string name, short defaultValue, short minimum, short maximum)
      : this(name, defaultValue, minimum, maximum, false)
    { }

    public ShortProperty(string name, short defaultValue, short minimum, short maximum, bool isReadOnly)
      : this(name, defaultValue, minimum, maximum, isReadOnly, null)
    { }

    /// <summary>
    /// Leaves Name null, so Load and Save throw while it stays that way.
    /// </summary>
    public ShortProperty()
      : this(null)
    { }

    public ShortProperty(string name, short defaultValue, short minimum, short maximum, string labelText)
      : this(name, defaultValue, minimum, maximum, false, labelText)
    { }

    public ShortProperty(string name, short defaultValue, short minimum, short maximum, bool isReadOnly, string labelText)
      : base(name, defaultValue, minimum, maximum, isReadOnly, labelText)
    { }
    #endregion Constructors

    #region Instance Methods

    protected override Type GetEditorType()
    {
      return typeof(ShortPropertyEditor);
    }

    protected override void Load(ISettingsKey storage)
    {
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException("Property name cannot be null.");
      }

      // DefaultValue, not the current value, is what a missing entry falls back to.
      this.Value = storage.GetInt16(this.Name, this.DefaultValue);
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
