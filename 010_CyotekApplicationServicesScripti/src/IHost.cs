namespace Cyotek.ApplicationServices.Scripting
{
  /// <summary>
  /// The user interaction a script environment can ask of its host (alert, confirm and prompt).
  /// </summary>
  public interface IHost
  {
    #region Properties

    bool SupportsInteractivity { get; }

    #endregion

    #region Methods

    void ShowAlert(string text);

    bool ShowConfirm(string text);

    string ShowPrompt(string text, string @default);

    #endregion
  }
}
