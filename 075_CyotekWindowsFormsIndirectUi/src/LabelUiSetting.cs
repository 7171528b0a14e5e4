/*
 * Describes a setting that only shows a label. Its EditorType is null, so reading the inherited
 * Editor property throws. A caller-supplied delegate produces the label control instead.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.IndirectUi
{
  public class LabelUiSetting : UiSetting
  {
    #region Fields

    private Func<Control> createLabelDelegate;

    #endregion

    #region Public Properties

    public Func<Control> CreateLabelDelegate
    {
      get { return this.createLabelDelegate; }
      set { this.createLabelDelegate = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Type EditorType => null;

    #endregion
  }
}
