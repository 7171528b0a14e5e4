/*
 * Options page that shows the groups of one UiSettingGroupPage in a UiSettingEditorHost and saves
 * them back. Initialize looks the page up by the tag, taken as a page name, in the
 * UiSettingGroupPageCollection service and binds its groups; any SettingChanged from the host
 * marks the page dirty. WriteSettings saves each dirty editor, then stores its setting through the
 * setting's own save action or, failing that, in the default settings key under its name.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.IndirectUi
{
  /// <summary>
  /// An options dialog page showing the editors of one UiSettingGroupPage. The page is found by
  /// the name passed to Initialize in the UiSettingGroupPageCollection service.
  /// </summary>
  public class UiSettingEditorOptionPanel : UserControl, IOptionPage
  {
    #region Fields

    private readonly UiSettingEditorHost _host;

    private UiSettingGroupPage _page;

    #endregion Fields

    #region Constructors

    public UiSettingEditorOptionPanel()
    {
      _host = new UiSettingEditorHost { Dock = DockStyle.Fill };
      _host.SettingChanged += (sender, e) => this.IsDirty = true;
      this.Controls.Add(_host);
    }

    #endregion Constructors

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsDirty { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object SettingsObject { get; set; }

    string IOptionPage.Name
    {
      // Falls back to the control's own Name until Initialize has found a page.
      get { return _page?.Name ?? this.Name; }
    }

    #endregion Properties

    #region Methods

    public void Initialize(ServiceContainer serviceContainer, object tag)
    {
      UiSettingGroupPageCollection pages;

      pages = serviceContainer?.GetService(typeof(UiSettingGroupPageCollection)) as UiSettingGroupPageCollection;

      // A missing service, a tag that is not a string or an unknown name leaves the page unbound
      // and empty.
      if (pages != null && tag is string name && pages.Contains(name))
      {
        _page = pages[name];
        _host.Bind(_page.Groups);
      }

      // Cleared after binding so filling the editors does not count as a user change.
      this.IsDirty = false;
    }

    public void ReadSettings()
    {
    }

    public bool ValidateSettings()
    {
      return true;
    }

    public void WriteSettings()
    {
      if (_page != null)
      {
        foreach (UiSettingGroup group in _page.Groups)
        {
          foreach (UiSetting setting in group.Settings)
          {
            // Editors that are not dirty are skipped, so untouched values are not rewritten.
            if (setting.Editor.IsDirty)
            {
              // Copies the editor's value into the setting first, so the value stored below is the
              // edited one.
              setting.Editor.Save();

              // a setting is stored under its name unless it saves itself
              if (setting.SaveSettingAction != null)
              {
                setting.SaveSettingAction(setting);
              }
              else
              {
                SettingsKey.DefaultSettings.SaveSetting<object>(setting.Name, setting.GetValue<object>());
              }
            }
          }
        }
      }

      this.IsDirty = false;
    }

    #endregion Methods
  }
}
