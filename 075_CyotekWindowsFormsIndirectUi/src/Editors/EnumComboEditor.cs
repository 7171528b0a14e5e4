/*
 * Setting editor that lists the values of enum T2 in a drop-down, keeps each value as its item's
 * tag and writes the chosen one back to the EnumUiSetting on Save. Attach fills the list with the
 * values the setting's Filter accepts (all of them when Filter is null), selects the item whose
 * tag matches the setting's current value and clears the dirty flag. A later change of selection
 * raises the setting-changed notification through OnComboChanged.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.IndirectUi.Editors
{
  /// <summary>
  /// Picks an enum value from a drop-down list of the values the setting's Filter allows.
  /// </summary>
  internal sealed class EnumComboEditor<T1, T2> : UiSettingEditor<T1> where T1 : EnumUiSetting<T2> where T2 : struct
  {
    #region Fields

    private readonly ImageComboBox _comboBox;

    #endregion Fields

    #region Constructors

    public EnumComboEditor()
    {
      _comboBox = new ImageComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
      _comboBox.SelectedIndexChanged += (sender, e) => this.OnComboChanged(e);
      this.Controls.Add(_comboBox);
      this.Height = _comboBox.Height;
      this.Options = UiSettingOptions.None;
    }

    #endregion Constructors

    #region Properties

    public override LabelPosition LabelPosition => LabelPosition.Left;

    #endregion Properties

    #region Methods

    public override void Attach(T1 setting)
    {
      base.Attach(setting);

      _comboBox.BeginUpdate();
      _comboBox.Items.Clear();

      foreach (T2 value in Enum.GetValues(typeof(T2)))
      {
        if (setting.Filter == null || setting.Filter(value))
        {
          // The text is the enum field's Description attribute when present, else the value's
          // name; the boxed value is the tag so FindItemByTag and Save can get it back.
          _comboBox.Items.Add(new ImageComboItem(typeof(T2).GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString(), -1, value));
        }
      }

      _comboBox.EndUpdate();
      _comboBox.SelectedItem = _comboBox.FindItemByTag(setting.Value);
      // Cleared last, after the list and selection were filled, so loading the setting does not
      // count as an edit.
      this.IsDirty = false;
    }

    public override void Save()
    {
      // Nothing is written when no item is selected.
      if (this.Setting != null && _comboBox.SelectedItem is ImageComboItem item)
      {
        this.Setting.Value = (T2)item.Tag;
      }

      base.Save();
    }

    private void OnComboChanged(EventArgs e)
    {
      if (this.Setting != null)
      {
        this.OnSettingChanged(e);
      }
    }

    #endregion Methods
  }
}
