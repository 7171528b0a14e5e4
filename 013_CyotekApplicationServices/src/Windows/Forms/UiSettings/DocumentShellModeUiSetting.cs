/*
 * Declares a setting whose value pairs a DocumentShellMode with a string, stored and read through
 * the base class's GetValue and SetValue and edited with DocumentShellModeEditor.
 */
using System;
using Cyotek.Collections;
using Cyotek.IO;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ApplicationServices.Windows.Forms.UiSettings
{
  /// <inheritdoc />
  public class DocumentShellModeUiSetting : UiSetting
  {
    #region Public Properties

    /// <inheritdoc />
    public override Type EditorType => typeof(Editors.DocumentShellModeEditor);

    public Pair<DocumentShellMode, string> Value
    {
      get => this.GetValue<Pair<DocumentShellMode, string>>();
      set => this.SetValue(value);
    }

    #endregion
  }
}
