// Stand-in for the outside text editor control's line highlight option, written from its callers.

namespace Cyotek.Windows.Forms.TextEditor.Properties
{
  public enum LineViewerStyle
  {
    None,

    FullRow
  }
}
