/*
 * Drop-down list that shows the values of an enum type as items, sorted by label. The enum type is
 * set in one of two ways: setting ValueType clears and refills the list, and the first generic
 * GetValue or SetValue call sets the type and fills the list. After that, a call with another type
 * throws. While the list fills, each value raises AddingItem so a handler can skip it or supply
 * its label. GetValue reads the value back from the selected item's Tag.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  public class EnumEditorComboBox : ImageComboBox
  {
    #region Constants

    /// <summary>
    /// Key for the AddingItem handlers kept in the control's Events list.
    /// </summary>
    private static readonly object EventAddingItem = new object();

    #endregion Constants

    #region Fields

    private Type _valueType;

    #endregion Fields

    #region Constructors

    public EnumEditorComboBox()
    {
      this.DropDownStyle = ComboBoxStyle.DropDownList;
      this.Sorted = true;
    }

    #endregion Constructors

    #region Events

    [Category("Behavior")]
    public event EventHandler<EnumEditorLabelEventArgs> AddingItem
    {
      add
      {
        this.Events.AddHandler(EnumEditorComboBox.EventAddingItem, value);
      }
      remove
      {
        this.Events.RemoveHandler(EnumEditorComboBox.EventAddingItem, value);
      }
    }

    #endregion Events

    #region Properties

    [DefaultValue(typeof(ComboBoxStyle), "DropDownList")]
    public new ComboBoxStyle DropDownStyle
    {
      get
      {
        return base.DropDownStyle;
      }
      set
      {
        base.DropDownStyle = value;
      }
    }

    [DefaultValue(true)]
    public new bool Sorted
    {
      get
      {
        return base.Sorted;
      }
      set
      {
        base.Sorted = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Type ValueType
    {
      get
      {
        return _valueType;
      }
      set
      {
        // Assigning the same type again keeps the current items. A new type, or null, empties the
        // list, and ResetValueType refills it only when the type is not null.
        if (_valueType != value)
        {
          _valueType = value;
          this.Items.Clear();
          this.ResetValueType();
        }
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Returns defaultValue when nothing is selected. T must be an enum, and once a type is set, T
    /// must match it.
    /// </summary>
    public T GetValue<T>(T defaultValue)
      where T : struct
    {
      T? result;

      if (!typeof(Enum).IsAssignableFrom(typeof(T)))
      {
        throw new ArgumentException(MachineTranslation._exception_type_ienumerable_t);
      }

      if (_valueType == null)
      {
        _valueType = typeof(T);
        this.AddItems<T>(null);
      }

      if (_valueType != typeof(T))
      {
        throw new ArgumentException(MachineTranslation._exception_type_expected_t);
      }

      result = ((ImageComboItem)this.SelectedItem)?.Tag as T?;

      return result.GetValueOrDefault(defaultValue);
    }

    public void SetValue<T>(T value)
      where T : struct
    {
      this.SetValue(value, null);
    }

    /// <summary>
    /// match decides which values become items, but only when this call is the one that first sets
    /// the type and fills the list. Otherwise it is ignored.
    /// </summary>
    public void SetValue<T>(T value, Predicate<T> match)
      where T : struct
    {
      if (!typeof(Enum).IsAssignableFrom(typeof(T)))
      {
        throw new ArgumentException(MachineTranslation._exception_type_ienumerable_t);
      }

      if (_valueType == null)
      {
        _valueType = typeof(T);
        this.AddItems(match);
      }

      if (_valueType != typeof(T))
      {
        throw new ArgumentException(MachineTranslation._exception_value_not_supported_t);
      }

      this.SelectedItem = this.FindItemByTag(value);
    }

    protected virtual void OnAddingItem(EnumEditorLabelEventArgs e)
    {
      EventHandler<EnumEditorLabelEventArgs> handler;

      handler = (EventHandler<EnumEditorLabelEventArgs>)this.Events[EnumEditorComboBox.EventAddingItem];

      handler?.Invoke(this, e);
    }

    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);

      // Refills only if the list has been emptied since it was last filled; otherwise this does
      // nothing.
      this.ResetValueType();
    }

    private void AddItems<T0>(Predicate<T0> match)
      where T0 : struct
    {
      // The list fills only when it is empty and the type is known, so repeated calls add no
      // duplicates.
      if (this.Items.Count == 0 && _valueType != null)
      {
        EnumEditorLabelEventArgs e = default(EnumEditorLabelEventArgs);

        this.BeginUpdate();

        // Each value is cast to T0, which matches _valueType because callers first set the type to
        // their own type argument.
        foreach (T0 value in Enum.GetValues(_valueType))
        {
          if (match == null || match(value))
          {
            {
              e = new EnumEditorLabelEventArgs(value);
              this.OnAddingItem(e);

              if (!e.Cancel)
              {
                string label;

                label = e.Label;

                // If a handler leaves Label null or empty, the label comes from
                // GetEnumDescription.
                if (string.IsNullOrEmpty(label))
                {
                  label = value.GetEnumDescription();
                }

                this.Items.Add(new ImageComboItem(label, -1, value));
              }
            }
          }
        }

        this.EndUpdate();
      }
    }

    /// <summary>
    /// Same filling steps as AddItems, but untyped and unfiltered, so it can run from the ValueType
    /// setter and on focus.
    /// </summary>
    private void ResetValueType()
    {
      if (this.Items.Count == 0 && _valueType != null)
      {
        EnumEditorLabelEventArgs e = default(EnumEditorLabelEventArgs);

        this.BeginUpdate();

        foreach (object value in Enum.GetValues(_valueType))
        {
          {
            e = new EnumEditorLabelEventArgs(value);
            this.OnAddingItem(e);

            if (!e.Cancel)
            {
              string label;

              label = e.Label;

              if (string.IsNullOrEmpty(label))
              {
                // Falls back to the value's ToString text when no description is found.
                label = (value as ICustomAttributeProvider)?.GetDescription() ?? value.ToString();
              }

              this.Items.Add(new ImageComboItem(label, -1, value));
            }
          }
        }

        this.EndUpdate();
      }
    }

    #endregion Methods
  }
}
