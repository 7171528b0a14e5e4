/*
 * A single-method factory that returns a new IDocument.
 */
namespace Cyotek.ApplicationServices
{
  public interface INewDocumentDesigner
  {
    #region  Methods

    IDocument Create();
    #endregion
  }
}
