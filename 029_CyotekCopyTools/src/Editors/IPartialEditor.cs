namespace Cyotek.CopyTools.Editors
{
  /// <summary>
  /// An editor of part of an object's settings (PartialEditor, CopyFlagsListView).
  /// </summary>
  public interface IPartialEditor
  {
    #region Properties

    bool IsDirty { get; }

    #endregion

    #region Methods

    void LoadSettings(object instance);

    void SaveSettings(object instance);

    #endregion
  }
}
