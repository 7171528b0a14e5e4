/*
 * Edits a setting whose value pairs a DocumentShellMode with a command string. Attach copies that
 * pair into the radio buttons and the text box. User edits raise OnSettingChanged only while a
 * setting is attached. Save writes a new pair back to the setting. The variables menu is filled on
 * its first opening, and choosing an entry inserts that entry's tag into the command.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.UiSettings;
using Cyotek.Collections;
using Cyotek.IO;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.IndirectUi;
using Cyotek.Windows.Forms.IndirectUi.Editors;

namespace Cyotek.ApplicationServices.Windows.Forms.UiSettings.Editors
{
  public partial class DocumentShellModeEditor : UiSettingEditor
  {
    #region Constructors

    public DocumentShellModeEditor()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Public Methods

    public override void Attach(UiSetting setting)
    {
      DocumentShellModeUiSetting uiSetting;

      uiSetting = (DocumentShellModeUiSetting)setting;

      this.shellLabel.Text = setting.Text;
      this.useCurrentRadioButton.Checked = uiSetting.Value.Item1 == DocumentShellMode.RegisteredApplication;
      this.customShellRadioButton.Checked = uiSetting.Value.Item1 == DocumentShellMode.Custom;
      this.commandTextBox.Text = uiSetting.Value.Item2;

      base.Attach(setting);
    }

    public override void Save()
    {
      if (this.Setting != null)
      {
        DocumentShellModeUiSetting uiSetting;
        DocumentShellMode shellMode;
        string command;

        uiSetting = (DocumentShellModeUiSetting)this.Setting;
        // Any state other than the default button being checked is saved as Custom, including the
        // case where neither button is checked.
        shellMode = this.useCurrentRadioButton.Checked ? DocumentShellMode.RegisteredApplication : DocumentShellMode.Custom;
        command = this.commandTextBox.Text;

        // The command text is stored even in default mode, so switching back to Custom later
        // restores it.
        uiSetting.Value = new Pair<DocumentShellMode, string>(shellMode, command);
      }

      base.Save();
    }

    #endregion Public Methods

    #region Private Methods

    private void RadioButton_CheckedChanged(object sender, EventArgs e)
    {
      bool enabled;

      // Only the custom option enables the command box, the browse button and the variables
      // button.
      enabled = this.customShellRadioButton.Checked;

      this.commandTextBox.Enabled = enabled;
      this.browseButton.Enabled = enabled;
      this.variablesMenuButton.Enabled = enabled;

      // The guard suppresses change notifications while no setting is attached.
      if (this.Setting != null)
      {
        this.OnSettingChanged(e);
      }
    }

    private void CommandTextBox_TextChanged(object sender, EventArgs e)
    {
      if (this.Setting != null)
      {
        this.OnSettingChanged(e);
      }
    }

    private void BrowseButton_Click(object sender, EventArgs e)
    {
      string fileName;

      fileName = FileDialogHelpers.GetOpenFileName("Select Command", string.Empty, "Programs (*.exe)|*.exe|All Files (*.*)|*.*");

      // A null or empty result leaves the existing command unchanged.
      if (!string.IsNullOrEmpty(fileName))
      {
        this.commandTextBox.Text = fileName;
      }
    }

    private void VariablesMenuButton_MenuClick(object sender, MenuButtonEventArgs e)
    {
      if (e.Item.Tag != null)
      {
        if (!string.IsNullOrEmpty(e.Item.Tag.ToString()))
        {
          // Assigning SelectedText replaces the current selection, or inserts at the caret when
          // nothing is selected.
          this.commandTextBox.SelectedText = e.Item.Tag.ToString();
        }
      }
    }

    private void VariablesMenuButton_Opening(object sender, EventArgs e)
    {
      // The item count serves as a built-once flag, so the menu is populated only on its first
      // opening.
      if (this.variablesMenuButton.Items.Count == 0)
      {
        // The %1 entry comes first, followed by a separator, the application's tool argument
        // variables and then the environment variables.
        this.variablesMenuButton.Items.Add(new MenuButtonItem()
        {
          Text = "Custom Command",
          ShortcutKeyDisplayString = "%1",
          Tag = "%1"
        });

        this.variablesMenuButton.Items.AddSeparator();

        this.variablesMenuButton.LoadMenu(ServiceManager.Current.Application.Tools.ArgumentVariables);
        this.variablesMenuButton.LoadEnvironmentVariables();
      }
    }

    #  endregion
  }
}
