/*
 * Defines a property holding an array of strings. It defaults to an empty array, is edited by the
 * multi-line string-array editor, and is persisted under Name through the settings key's
 * string-array read and an object-typed save. Both Load and Save throw InvalidOperationException
 * when Name is null or empty.
 */
using System;
using Cyotek.ApplicationServices.PropertySystem.Editors;
using Cyotek.Collections;

namespace Cyotek.ApplicationServices.PropertySystem
{
  public class StringArrayProperty : Property<string[]>
  {
    #region Constructors

    public StringArrayProperty()
      : this(null)
    { }

    /// <summary>
    /// The default is EmptyArray&lt;string&gt;.Empty rather than null, so an unset value is an
    /// empty list.
    /// </summary>
    public StringArrayProperty(string name)
      : this(name, EmptyArray<string>.Empty)
    { }

    public StringArrayProperty(string name, string[] defaultValue)
      : this(name, defaultValue, false)
    { }

    public StringArrayProperty(string name, string[] defaultValue, bool isReadOnly)
      : base(name, defaultValue, isReadOnly)
    { }

    public StringArrayProperty(string name, string[] defaultValue, string labelText)
      : this(name, defaultValue, false, labelText)
    { }

    public StringArrayProperty(string name, string[] defaultValue, bool isReadOnly, string labelText)
      : base(name, defaultValue, isReadOnly, labelText)
    { }
    #endregion Constructors

    #region Instance Methods

    protected override Type GetEditorType()
    {
      return typeof(StringArrayPropertyEditor);
    }

    protected override void Load(ISettingsKey storage)
    {
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException("Property name cannot be null.");
      }

      // DefaultValue is passed as the fallback to GetStringArray.
      this.Value = storage.GetStringArray(this.Name, this.DefaultValue);
    }

    protected override void Save(ISettingsKey storage)
    {
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException("Property name cannot be null.");
      }

      // Casting to object makes overload resolution choose a SaveSetting that takes object for the
      // array.
      storage.SaveSetting(this.Name, (object)this.Value);
    }

    #endregion Instance Methods
  }
}
