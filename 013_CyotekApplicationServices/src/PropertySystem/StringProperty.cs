/*
 * Defines a plain text property. It defaults to the empty string, is edited with the string
 * editor, and is read through GetString and written under Name in a settings key. Both persistence
 * methods throw InvalidOperationException when Name is null or empty.
 */
using System;
using Cyotek.ApplicationServices.PropertySystem.Editors;

namespace Cyotek.ApplicationServices.PropertySystem
{
  public class StringProperty : Property<string>
  {
    #region Constructors

    public StringProperty()
      : this(null)
    { }

    /// <summary>
    /// The default is string.Empty rather than null.
    /// </summary>
    public StringProperty(string name)
      : this(name, string.Empty)
    { }

    public StringProperty(string name, string defaultValue)
      : this(name, defaultValue, false)
    { }

    public StringProperty(string name, string defaultValue, bool isReadOnly)
      : base(name, defaultValue, isReadOnly)
    { }

    public StringProperty(string name, string defaultValue, string labelText)
      : this(name, defaultValue, false, labelText)
    { }

    public StringProperty(string name, string defaultValue, bool isReadOnly, string labelText)
      : base(name, defaultValue, isReadOnly, labelText)
    { }
    #endregion Constructors

    #region Instance Methods

    protected override Type GetEditorType()
    {
      return typeof(StringPropertyEditor);
    }

    protected override void Load(ISettingsKey storage)
    {
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException("Property name cannot be null.");
      }

      // DefaultValue is passed as the fallback to GetString, not the current value.
      this.Value = storage.GetString(this.Name, this.DefaultValue);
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
