/*
 * Edits a font setting through the standard font dialog. The text box is read-only and shows a
 * friendly name for the chosen font. The Default button clears the pending font to null and shows
 * "(Default)". Save copies the pending font into the setting when it differs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms.IndirectUi.Properties;

namespace Cyotek.Windows.Forms.IndirectUi.Editors
{
  internal sealed class FontEditor<T> : BrowsableDialogEditor<T> where T : FontUiSetting
  {
    #region Instance Fields

    /// <summary>
    /// Holds the pending font: the last font picked in the dialog, or null after a reset.
    /// </summary>
    private Font _initialValue;

    #endregion

    #region Constructors

    public FontEditor()
    {
      this.AllowOpen = false;
      this.AllowEdit = false;
      this.ShowDefault = true;
    }

    #endregion

    #region Methods

    public override void Attach(T setting)
    {
      _initialValue = this.Setting.Value;

      base.Attach(setting);
    }

    public override void Save()
    {
      FontUiSetting setting;

      setting = this.Setting;

      if (!setting.Value.Equals(_initialValue))
      {
        setting.Value = _initialValue;
      }

      base.Save();
    }

    protected override void OnDefaultClick(EventArgs e)
    {
      _initialValue = null;
      this.Value = TranslationProvider.TranslateWithFallback("Font", "(Default)");

      base.OnDefaultClick(e);
    }

    protected override DialogResult ShowDialog()
    {
      DialogResult res;

      using (FontDialog f = new FontDialog())
      {
        f.ShowApply = false;
        f.ShowColor = false;
        f.ShowEffects = true;
        f.ShowHelp = false;
        f.FontMustExist = true;
        // FixedPitchOnly follows the setting's Fixed flag, so only fixed-pitch fonts are offered
        // when that flag is set.
        f.FixedPitchOnly = this.Setting.Fixed;
        f.Font = _initialValue;

        res = f.ShowDialog();

        // Cancelling the dialog leaves the pending font and the text unchanged.
        if (res == DialogResult.OK)
        {
          _initialValue = f.Font;

          this.Value = f.Font.ToFriendlyName();
        }
      }

      return res;
    }

    #endregion
  }
}
