/*
 * Builds the product feedback settings group: a bold description label, then a privacy note label,
 * then a check box for the customer experience improvement program seeded from EnableCeip.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ApplicationServices.Windows.Forms.Settings
{
  public class ProductFeedbackSettingsGroup : UiSettingGroup
  {
    #region Constructors

    public ProductFeedbackSettingsGroup()
    {
      // Local alias for this group's Settings collection, so the three adds below go straight into
      // it in display order.
      System.Collections.ObjectModel.Collection<UiSetting> list;
      AppSettings settings;

      list = this.Settings;
      settings = ServiceManager.Current.Settings;

      this.Name = GeneralSettingNames.ProductFeedbackGroup;
      this.Text = TranslationProvider.Translate(TranslationIds.ProductFeedbackGroupText);

      list.Add(new LabelUiSetting
      {
        Text = TranslationProvider.Translate(TranslationIds.ProductFeedbackDescription),
        FontStyle = FontStyle.Bold
      });
      list.Add(new LabelUiSetting
      {
        Text = TranslationProvider.Translate(TranslationIds.ProductFeedbackPrivacyDescription)
      });
      // Only this entry has a Name, and that name key differs from the AppSettings property
      // EnableCeip it reads from.
      list.Add(new BooleanUiSetting
      {
        Text = TranslationProvider.Translate(TranslationIds.GeneralCustomerExperienceImprovementProgram, 'P'),
        Name = GeneralSettingNames.IsCustomerExperienceImprovementProgramEnabled,
        Value = settings.EnableCeip
      });
    }

    #endregion
  }
}
