using System;

namespace Cyotek.Windows.Forms.IndirectUi
{
  /// <summary>
  /// Implements the methods needed to modify and display a UI setting
  /// </summary>
  public interface IUiSettingEditor : IDirty
  {
    /// <summary>
    /// Occurs when the value of the editor has changed
    /// </summary>
    event EventHandler SettingChanged;

    /// <summary>
    /// Returns the preferred placement of the UI setting's label.
    /// </summary>
    LabelPosition LabelPosition { get; }

    /// <summary>
    /// Returns the display otpions of the UI setting.
    /// </summary>
    UiSettingOptions Options { get; }

    /// <summary>
    /// Returns the attached UI setting.
    /// </summary>
    UiSetting Setting { get; }

    /// <summary>
    /// Associates this setting editor with a UI setting.
    /// </summary>
    /// <param name="setting"></param>
    void Attach(UiSetting setting);

    /// <summary>
    /// Clears the association with a UI setting.
    /// </summary>
    void Detach();

    /// <summary>
    /// Saves the setting from the editor.
    /// </summary>
    void Save();

  }
}
