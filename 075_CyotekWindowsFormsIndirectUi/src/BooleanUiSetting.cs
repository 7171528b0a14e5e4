/*
 * Bool setting kept through the base GetValue and SetValue helpers, paired with
 * BooleanSettingEditor closed over this same class.
 */
using System;
using Cyotek.Windows.Forms.IndirectUi.Editors;

namespace Cyotek.Windows.Forms.IndirectUi
{
  public class BooleanUiSetting : UiSetting
  {
    #region Properties

    public override Type EditorType
    {
      get { return typeof(BooleanSettingEditor<BooleanUiSetting>); }
    }

    public bool Value
    {
      get { return this.GetValue<bool>(); }
      set { this.SetValue(value); }
    }

    #endregion
  }
}
