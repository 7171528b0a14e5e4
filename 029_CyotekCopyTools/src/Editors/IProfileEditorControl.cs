namespace Cyotek.CopyTools.Editors
{
  /// <summary>
  /// A page of the profile editor wizard (ProfileEditor, ProfileEditorDialog).
  /// </summary>
  public interface IProfileEditorControl
  {
    #region Properties

    string DisplayName { get; }

    string HelpTopic { get; }

    #endregion

    #region Methods

    void OnActivate(Profile profile);

    void OnApply(Profile profile);

    void OnLoad(Profile profile);

    bool Validate(Profile profile);

    #endregion
  }
}
