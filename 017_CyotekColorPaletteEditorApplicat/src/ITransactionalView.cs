/*
 * Declares a pair of calls that mark the start and end of a transaction.
 */
namespace Cyotek.ColorPaletteEditor.ApplicationServices
{
  public interface ITransactionalView
  {
    #region Methods

    void BeginTransaction();

    void EndTransaction();

    #endregion
  }
}
