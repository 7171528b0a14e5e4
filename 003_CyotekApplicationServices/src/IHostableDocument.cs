/*
 * Describes a document window that a host can show, dock by state, activate or close.
 */
namespace Cyotek.ApplicationServices
{
  public interface IHostableDocument
  {
    #region Properties

    object Form { get; }

    string Text { get; }

    #endregion Properties

    #region Methods

    void ActivateWindow();

    void Close();

    void Show();

    void Show(int dockState);

    #endregion Methods
  }
}
