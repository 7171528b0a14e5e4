/*
 * A document can be saved when its save option includes the Save flag.
 */
namespace Cyotek.ApplicationServices
{
  public static class DocumentExtensions
  {
    #region Methods

    public static bool CanSaveDocument(this IDocument document)
    {
      return (document.GetSaveOption() & SaveOption.Save) != 0;
    }

    #endregion
  }
}
