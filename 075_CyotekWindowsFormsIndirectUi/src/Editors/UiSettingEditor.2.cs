namespace Cyotek.Windows.Forms.IndirectUi.Editors
{
  /// <summary>
  /// A UiSettingEditor typed to the setting class it edits.
  /// </summary>
  public class UiSettingEditor<T> : UiSettingEditor where T : UiSetting
  {
    #region Properties

    public new T Setting
    {
      get { return (T)base.Setting; }
    }

    #endregion Properties

    #region Methods

    public sealed override void Attach(UiSetting setting)
    {
      this.Attach((T)setting);
    }

    public virtual void Attach(T setting)
    {
      base.Attach(setting);
    }

    #endregion Methods
  }
}
