/*
 * Setting editor that shows the setting's items in a drop-down by their text and keeps each item's
 * value as its tag. Attach fills the list, selects the item whose tag equals the current value and
 * clears the dirty flag; a change of selection raises the setting-changed notification. Save
 * stores the selected item's value, not its text.
 */
using System;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.IndirectUi.Editors
{
  /// <summary>
  /// Picks one of the setting's items from a drop-down list; the setting takes the item's value.
  /// </summary>
  internal sealed class StringItemComboEditor<T> : UiSettingEditor<T> where T : StringItemUiSetting
  {
    #region Fields

    private readonly ImageComboBox _comboBox;

    #endregion Fields

    #region Constructors

    public StringItemComboEditor()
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

    public override void Attach(T setting)
    {
      base.Attach(setting);

      _comboBox.BeginUpdate();
      _comboBox.Items.Clear();

      foreach (StringItemEntry entry in setting.Items)
      {
        // Text is what the user sees; Value, stored as tag, is what the setting receives.
        _comboBox.Items.Add(new ImageComboItem(entry.Text, -1, entry.Value));
      }

      _comboBox.EndUpdate();
      _comboBox.SelectedItem = _comboBox.FindItemByTag(setting.Value);
      // Cleared after selecting so that loading the setting does not count as an edit.
      this.IsDirty = false;
    }

    public override void Save()
    {
      if (this.Setting != null && _comboBox.SelectedItem is ImageComboItem item)
      {
        // With no item selected the setting keeps its value.
        this.Setting.Value = (string)item.Tag;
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
