/*
 * Specializes the select property for string items and adds the Load that the base refuses.
 * Defaults are null unless given, and the value is read back with GetString under Name.
 */
using System;

namespace Cyotek.ApplicationServices.PropertySystem
{
  public class StringSelectProperty : SelectProperty<string>
  {
    #region Constructors

    public StringSelectProperty()
      : this(null)
    { }

    /// <summary>
    /// The default value is null.
    /// </summary>
    public StringSelectProperty(string name)
      : this(name, null)
    { }

    public StringSelectProperty(string name, string defaultValue)
      : this(name, defaultValue, null)
    { }

    public StringSelectProperty(string name, string defaultValue, string labelText)
      : this(name, defaultValue, false, labelText)
    { }

    public StringSelectProperty(string name, string defaultValue, bool isReadOnly, string labelText)
      : base(name, defaultValue, isReadOnly, labelText)
    { }
    #endregion Constructors

    #region Instance Methods

    /// <summary>
    /// Overrides the base Load, which always throws, so string selections can be reloaded from
    /// storage.
    /// </summary>
    protected override void Load(ISettingsKey storage)
    {
      string key = this.Name;

      if (string.IsNullOrEmpty(key))
      {
        throw new InvalidOperationException("Property name cannot be null.");
      }

      // DefaultValue is the fallback, and it may be null.
      this.Value = storage.GetString(key, this.DefaultValue);
    }

    #endregion Instance Methods
  }
}
