/*
 * Event data pairing a setting with its editor. The protected constructor and the protected Editor
 * setter let derived argument types fill in the editor later.
 */
namespace Cyotek.Windows.Forms.IndirectUi
{
  public class UiSettingEditorEventArgs : UiSettingEventArgs
  {
    #region Fields

    private IUiSettingEditor editor;

    #endregion

    #region Constructors

    public UiSettingEditorEventArgs(UiSetting setting, IUiSettingEditor editor)
      : base(setting)
    {
      this.editor = editor;
    }

    protected UiSettingEditorEventArgs()
    {
    }

    #endregion

    #region Public Properties

    public IUiSettingEditor Editor
    {
      get { return this.editor; }
      protected set { this.editor = value; }
    }

    #endregion
  }
}
