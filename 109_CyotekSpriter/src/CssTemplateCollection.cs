/*
 * TemplateCollection whose base is built from the value ae.re(27665) returns.
 */
namespace Cyotek.Spriter
{
  public class CssTemplateCollection: TemplateCollection
  {
    #region Constructors

    public CssTemplateCollection() : base(ae.re(27665))
    {
    }

    #endregion
  }
}
