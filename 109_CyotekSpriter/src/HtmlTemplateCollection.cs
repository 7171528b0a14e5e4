/*
 * A template collection that passes "html" to its base, which determines what that value means.
 */
namespace Cyotek.Spriter
{
  public class HtmlTemplateCollection : TemplateCollection
  {
    #region Constructors

    public HtmlTemplateCollection()
      : base("html")
    {
    }

    #endregion
  }
}
