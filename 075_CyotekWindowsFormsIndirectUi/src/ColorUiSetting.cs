/*
 * Color setting kept through the base GetValue and SetValue helpers; EditorType names
 * ColorSettingEditor closed over this class, so the editor is known by type alone.
 */
using System.Drawing;
using Cyotek.Windows.Forms.IndirectUi.Editors;

namespace Cyotek.Windows.Forms.IndirectUi
{
  public class ColorUiSetting : UiSetting
  {
    #region Properties

    public override System.Type EditorType
    {
      get { return typeof(ColorSettingEditor<ColorUiSetting>); }
    }

    public Color Value
    {
      get { return this.GetValue<Color>(); }
      set { this.SetValue(value); }
    }

    #endregion
  }
}
