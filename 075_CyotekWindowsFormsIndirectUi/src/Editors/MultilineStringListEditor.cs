/*
 * Editor for a string-list setting in which each line of a multi-line text box is one entry.
 * Attach loads the lines and clears the dirty flag, typing raises the setting-changed
 * notification, and Save writes the lines back.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.IndirectUi.Editors
{
  /// <summary>
  /// Edits a list of strings, one per line; blank lines are dropped on save.
  /// </summary>
  internal sealed class MultilineStringListEditor<T> : UiSettingEditor<T> where T : StringListUiSetting
  {
    #region Fields

    private readonly System.Windows.Forms.TextBox _textBox;

    #endregion Fields

    #region Constructors

    public MultilineStringListEditor()
    {
      _textBox = new System.Windows.Forms.TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, AcceptsReturn = true };
      _textBox.TextChanged += (sender, e) => this.OnTextBoxChanged(e);
      this.Controls.Add(_textBox);
      this.Height = 80;
    }

    #endregion Constructors

    #region Methods

    public override void Attach(T setting)
    {
      base.Attach(setting);

      _textBox.Lines = setting.Value;
      this.IsDirty = false;
    }

    public override void Save()
    {
      if (this.Setting != null)
      {
        // Blank and whitespace-only lines are dropped, so lines "a", "", "b" save as "a", "b"; the
        // setting is assigned on every Save, even when unchanged.
        this.Setting.Value = _textBox.Lines.Where(line => !string.IsNullOrWhiteSpace(line)).ToArray();
      }

      base.Save();
    }

    private void OnTextBoxChanged(EventArgs e)
    {
      if (this.Setting != null)
      {
        this.OnSettingChanged(e);
      }
    }

    #endregion Methods
  }
}
