/*
 * A window collection tied to the document that owns it; the owner is set in the constructor and
 * only subclasses can change it later.
 */
namespace Cyotek.ApplicationServices
{
  public class DocumentWindowCollection : WindowCollection
  {
    #region Fields

    private IDocument _document;

    #endregion

    #region Constructors

    public DocumentWindowCollection(IApplication application, IDocument owner)
      : base(application)
    {
      this.Document = owner;
    }

    #endregion

    #region Properties

    public IDocument Document
    {
      get => _document;
      protected set => _document = value;
    }

    #endregion
  }
}
