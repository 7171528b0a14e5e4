/*
 * Contract for a view host: it exposes a ViewerType, reports whether a given viewer is active, and
 * accepts a viewer through SetView.
 */
namespace Cyotek.ApplicationServices.Windows.Forms
{
  public interface IViewHost
  {
    #region  Properties 

    ViewerType ViewType { get; }

    #endregion

    #region  Methods 

    bool IsViewActive(IViewer view);

    void SetView(IViewer view);

    #endregion
  }
}
