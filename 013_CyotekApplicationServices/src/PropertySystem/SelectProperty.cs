/*
 * Base for properties whose value is chosen from a collection of items of type T. Constructors
 * chain to one that stores the collection; the overloads without one create an empty collection.
 * EditorType picks the editor: RadioButtonList gives the radio-button group, and any other value
 * gives the default select editor. Save writes Value under Name. Load always throws
 * NotSupportedException, so a subclass that must be reloaded overrides it, as the string variant
 * does.
 */
using System;
using Cyotek.ApplicationServices.PropertySystem.Editors;
using Cyotek.ApplicationServices.Windows.Forms.PropertySystem;

namespace Cyotek.ApplicationServices.PropertySystem
{
  public abstract class SelectProperty<T> : Property<T>
  {
    #region Fields

    /// <summary>
    /// Replaceable through Items; the radio editor enumerates whatever this holds when it is bound.
    /// </summary>
    private SelectPropertyItemCollection<T> _items;

    /// <summary>
    /// Left unset, this holds the enum's default value, which reaches the default branch of
    /// GetEditorType unless that value is RadioButtonList.
    /// </summary>
    private SelectPropertyEditorType _editorType;

    #endregion Fields

    #region Constructors

    protected SelectProperty()
      : this(null)
    { }

    protected SelectProperty(string name)
      : this(name, default(T))
    { }

    protected SelectProperty(string name, T defaultValue)
      : this(name, defaultValue, false)
    { }

    protected SelectProperty(string name, T defaultValue, bool isReadOnly)
      : this(name, defaultValue, isReadOnly, null)
    { }

    protected SelectProperty(string name, T defaultValue, string labelText)
      : this(name, defaultValue, false, labelText)
    { }

    protected SelectProperty(string name, T defaultValue, bool isReadOnly, string labelText)
      : this(name, defaultValue, isReadOnly, labelText, new SelectPropertyItemCollection<T>())
    { }

    protected SelectProperty(string name, T defaultValue, string labelText, SelectPropertyItemCollection<T> items)
      : this(name, defaultValue, false, labelText, items)
    { }

    protected SelectProperty(string name, T defaultValue, bool isReadOnly, string labelText, SelectPropertyItemCollection<T> items) : base(name, defaultValue, isReadOnly, labelText)
    {
      _items = items;
    }
    #endregion Constructors

    #region Instance Properties

    public SelectPropertyEditorType EditorType
    {
      get { return _editorType; }
      set { _editorType = value; }
    }

    public SelectPropertyItemCollection<T> Items
    {
      get { return _items; }
      set { _items = value; }
    }

    #endregion Instance Properties

    #region Instance Methods

    protected override Type GetEditorType()
    {
      Type result;

      switch (this.EditorType)
      {
        case SelectPropertyEditorType.RadioButtonList:
          // Both editors are closed over this same T, so the radio editor's cast of the property
          // to SelectProperty<T> succeeds.
          result = typeof(RadioButtonSelectPropertyEditor<T>);
          break;
        default:
          result = typeof(SelectPropertyEditor<T>);
          break;
      }

      return result;
    }


    protected override void Load(ISettingsKey storage)
    {
      // Throws regardless of storage or Name.
      throw new NotSupportedException(string.Format("{0} does not prevent automatic persistence of properties", typeof(T).FullName));
    }

    protected override void Save(ISettingsKey storage)
    {
      // Saving needs a non-empty Name, which it uses as the settings key.
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException("Property name cannot be null.");
      }

      storage.SaveSetting(this.Name, this.Value);
    }

    #endregion Instance Methods
  }
}
