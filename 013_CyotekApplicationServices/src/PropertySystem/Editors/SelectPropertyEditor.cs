/*
 * A drop-down list editor that binds a SelectProperty<T> to an image combo box. Assigning Property
 * fills the list with one item per option, keeps each option's value in the item's Tag, and then
 * selects the item whose tag matches the current value. When the user picks an item,
 * OnSelectedIndexChanged reads the Tag back and writes it to the property only if it differs. The
 * host calls DependencyChanged so that the enabled state is worked out again from the property's
 * dependency.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.PropertySystem;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  [ToolboxItem(false)]
  public class SelectPropertyEditor<T> : ImageComboBox, IPropertyEditor
  {
    #region Fields

    private SelectProperty<T> _property;
    private IPropertyEditorHost _host;

    #endregion

    #region Constructors

    public SelectPropertyEditor()
    {
      // DropDownList stops free typing, so a selection can only be one of the listed options.
      this.DropDownStyle = ComboBoxStyle.DropDownList;
    }

    #endregion

    #region Protected Properties

    protected IPropertyEditorHost Host
    {
      get { return _host; }
      set { _host = value; }
    }

    #endregion

    #region Protected Methods

    protected virtual bool IsValid()
    {
      return true;
    }

    protected virtual void OnDependencyChanged()
    {
      // The editor is enabled when there is no dependency, or when the dependency is a
      // BooleanProperty whose Value is true; a dependency of any other type disables it.
      this.Enabled = this.Property.DependsOn == null || (this.Property.DependsOn is BooleanProperty && ((BooleanProperty) this.Property.DependsOn).Value);
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
      base.OnSelectedIndexChanged(e);

      // The index is -1 when nothing is selected, for example right after the items are cleared.
      if (this.SelectedIndex != -1)
      {
        T value;

        value = (T) ((ImageComboItem) this.SelectedItem).Tag;

        // Uses IEquatable<T> when the new value implements it and object.Equals otherwise, which
        // copes with nulls; the property is written only on a real change.
        if (value is IEquatable<T> v ? !v.Equals(_property.Value) : !object.Equals(value, _property.Value))
        {
          _property.Value = value;
        }
      }
    }

    #endregion

    #region IPropertyEditor Interface

    void IPropertyEditor.Attach(IPropertyEditorHost host)
    {
      this.Host = host;
    }

    void IPropertyEditor.DependencyChanged()
    {
      this.OnDependencyChanged();
    }

    #endregion

    #region IPropertyEditor Properties

    public virtual IProperty Property
    {
      get { return _property; }
      set
      {
        // A null property is ignored, and the previous property and items stay in place.
        if (value == null)
        {
          return;
        }

        if (!(value is SelectProperty<T>))
        {
          throw new ArgumentException(@"Unsupported property type.", nameof(value));
        }

        _property = (SelectProperty<T>) value;

        // Clearing first keeps a reassigned property from adding its options twice.
        this.Items.Clear();

        foreach (SelectPropertyItem<T> item in _property.Items)
        {
          this.Items.Add(new ImageComboItem(item.DisplayText, string.Empty, item.Value));
        }

        this.OnDependencyChanged();

        if (value.Value != null)
        {
          T foundItem;

          foundItem = (T) value.Value;

          // This fires OnSelectedIndexChanged, but the tag equals the property value, so nothing
          // is written back.
          this.SelectedItem = this.FindItemByTag(foundItem);
        }
      }
    }

    #endregion

    #region IPropertyEditor properties

    AutoSizeStrategy IPropertyEditor.AutoSize
    {
      get { return AutoSizeStrategy.None; }
    }

    PropertyEditorFlags IPropertyEditor.Flags
    {
      get { return PropertyEditorFlags.None; }
    }

    bool IPropertyEditor.IsValid
    {
      get { return this.IsValid(); }
    }

    #endregion
  }
}
