/*
 * A window component that carries a settable document.
 */
namespace Cyotek.ApplicationServices
{
  public interface IWindow : IWindowComponent
  {
    #region  Properties

    IDocument Document { get; set; }
    #endregion
  }
}
