using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Slicr.Ui
{
  /// <summary>
  /// Menu button of tokens; a chosen token is typed into the bound combo box at its caret.
  /// </summary>
  [ToolboxItem(false)]
  public class ParameterMenuButton : MenuButton
  {
    #region Properties

    [DefaultValue(null)]
    public System.Windows.Forms.ComboBox Binding { get; set; }

    #endregion

    #region Methods

    public void Populate(IDictionary<string, string> values)
    {
      this.Items.Clear();
      this.LoadMenu(values);
    }

    protected override void OnMenuClick(MenuButtonEventArgs e)
    {
      base.OnMenuClick(e);

      if (this.Binding != null && e.Item.Tag != null)
      {
        this.Binding.SelectedText = e.Item.Tag.ToString();
        this.Binding.Focus();
      }
    }

    #endregion
  }
}
