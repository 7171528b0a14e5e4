/*
 * Editor for a string setting in a multi-line text box that fills the editor. Attach loads the
 * value and clears the dirty flag, typing raises the setting-changed notification, and Save writes
 * the text back only when it differs.
 */
using System;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.IndirectUi.Editors
{
  /// <summary>
  /// Edits a multi-line string setting in a text box that fills the editor.
  /// </summary>
  internal sealed class StringUiSettingEditor<T> : UiSettingEditor<T> where T : StringUiSetting
  {
    #region Fields

    private readonly System.Windows.Forms.TextBox _textBox;

    #endregion Fields

    #region Constructors

    public StringUiSettingEditor()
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

      _textBox.Text = setting.Value;
      this.IsDirty = false;
    }

    public override void Save()
    {
      // Ordinal comparison; an unchanged text leaves the setting untouched.
      if (this.Setting != null && !string.Equals(_textBox.Text, this.Setting.Value))
      {
        this.Setting.Value = _textBox.Text;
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
