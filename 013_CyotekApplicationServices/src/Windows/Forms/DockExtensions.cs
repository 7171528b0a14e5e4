using Cyotek.Windows.Forms.Docking;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public static class DockExtensions
  {
    #region  Methods

    public static DockState ToAutoHide(this DockState state)
    {
      DockState result;

      switch (state)
      {
        case DockState.DockTop:
          result = DockState.DockTopAutoHide;
          break;
        case DockState.DockRight:
          result = DockState.DockRightAutoHide;
          break;
        case DockState.DockLeft:
          result = DockState.DockLeftAutoHide;
          break;
        case DockState.DockBottom:
          result = DockState.DockBottomAutoHide;
          break;
        // Any other state, such as Document, Float or one that is already auto-hidden, returns
        // Unknown rather than itself.
        default:
          result = DockState.Unknown;
          break;
      }

      return result;
    }

    public static DockState ToDockState(this DockAlignment alignment)
    {
      DockState result;

      switch (alignment)
      {
        case DockAlignment.Bottom:
          result = DockState.DockBottom;
          break;
        case DockAlignment.Left:
          result = DockState.DockLeft;
          break;
        case DockAlignment.Right:
          result = DockState.DockRight;
          break;
        case DockAlignment.Top:
          result = DockState.DockTop;
          break;
        // ShowInPanel calls this only after ruling out DockAlignment.Unknown, but any other
        // unmatched value still maps to Unknown.
        default:
          result = DockState.Unknown;
          break;
      }

      return result;
    }

    #endregion
  }
}
