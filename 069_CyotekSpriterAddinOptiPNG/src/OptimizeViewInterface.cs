/*
 * A tool panel that shows the open project's OptiPNG options and saves each edit back to that
 * project's addin settings. OnReloadRequested loads the enable flag, the level and the extra
 * arguments into the controls. Each change handler writes only when IsUpdating is off and the
 * control differs from the stored value.
 */
using System;
using Cyotek.Spriter.Ui.Views;

namespace Cyotek.Spriter.Addin.OptiPNG
{
  public partial class OptimizeViewInterface : SpriterViewInterfaceBase
  {
    #region Fields

    /// <summary>
    /// Set only by OnReloadRequested when a project exists; the change handlers read and write
    /// through it, so such a reload must come first.
    /// </summary>
    private AddinSettingsKey _projectSettings;

    #endregion

    #region Constructors

    public OptimizeViewInterface()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Methods

    protected override void OnReloadRequested()
    {
      if (this.Project != null)
      {
        _projectSettings = new AddinSettingsKey(this.Project.AddinSettings, Strings.SettingsName);
        this.optimizeCheckBox.Checked = _projectSettings.GetBoolean(Strings.OptimizeSettingName);
        // The level is stored as the combo index (index 2 is "Level 2") and defaults to 2, the
        // same default the addin uses for -o.
        this.levelComboBox.SelectedIndex = _projectSettings.GetInt(Strings.OptimizationLevelSettingName, 2);
        this.argumentsTextBox.Text = _projectSettings.GetString(Strings.AdditionalArgumentsSettingName);
      }
    }

    protected override void OnResize(EventArgs e)
    {
      int width;

      base.OnResize(e);

      // Keeps the left margin of the general group on both sides, so both group boxes share one
      // width.
      // (Mono scales the base control before this view's own controls exist)
      if (this.generalGroupBox != null)
      {
        // With the designer layout (Left 3, width 336), this gives 336 - 6 = 330 for both boxes.
        width = this.ClientSize.Width - (this.generalGroupBox.Left * 2);

        this.generalGroupBox.Width = width;
        this.advancedGroupBox.Width = width;
      }
    }

    private void argumentsTextBox_TextChanged(object sender, EventArgs e)
    {
      // Comparing with the stored text means a reload that sets the same value writes nothing.
      if (!this.IsUpdating && _projectSettings.GetString(Strings.AdditionalArgumentsSettingName) != this.argumentsTextBox.Text)
      {
        _projectSettings.SaveSetting(Strings.AdditionalArgumentsSettingName, this.argumentsTextBox.Text);
      }
    }

    private void levelComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!this.IsUpdating && _projectSettings.GetInt(Strings.OptimizationLevelSettingName, 2) != this.levelComboBox.SelectedIndex)
      {
        _projectSettings.SaveSetting(Strings.OptimizationLevelSettingName, this.levelComboBox.SelectedIndex);
      }
    }

    private void optimizeCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      if (!this.IsUpdating && _projectSettings.GetBoolean(Strings.OptimizeSettingName) != this.optimizeCheckBox.Checked)
      {
        _projectSettings.SaveSetting(Strings.OptimizeSettingName, this.optimizeCheckBox.Checked);
      }
    }
    #endregion
  }
}
