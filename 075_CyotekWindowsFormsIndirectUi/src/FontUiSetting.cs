/*
 * Font setting whose ToString turns the stored Font into a readable name and falls back to
 * translated placeholder text; Fixed is stored through UpdateAssignment.
 */
using System.Drawing;
using Cyotek.Drawing;

namespace Cyotek.Windows.Forms.IndirectUi
{
  public class FontUiSetting : UiSetting
  {
    #region Fields

    private bool _fixed;

    #endregion

    #region Properties

    public override System.Type EditorType
    {
      get { return typeof(Editors.FontEditor<FontUiSetting>); }
    }

    public bool Fixed
    {
      get { return _fixed; }
      set { this.UpdateAssignment(ref _fixed, value, nameof(Fixed)); }
    }

    public Font Value
    {
      get { return this.GetValue<Font>(); }
      set { this.SetValue(value); }
    }

    #endregion

    #region Methods

    public override string ToString()
    {
      Font font;
      string result;

      // Two routes lead to the placeholder: no font is stored, or ToFriendlyName returns null for
      // the stored font.
      font = this.Value;
      result = null;

      if (font != null)
      {
        result = font.ToFriendlyName();
      }

      if (result == null)
      {
        // The "FontDialog_NoFontSelected" key is looked up with "(none)" passed alongside it.
        result = Cyotek.TranslationProvider.TranslateWithFallback("FontDialog_NoFontSelected", "(none)");
      }

      return result;
    }

    #endregion
  }
}
