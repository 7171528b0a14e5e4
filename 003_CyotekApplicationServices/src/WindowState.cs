/*
 * Plain window display states, not flags; Normal is the zero default.
 */
namespace Cyotek.ApplicationServices {
  public enum WindowState {
    Normal = 0,
    Minimized = 1,
    Maximized = 2,
  }
}
