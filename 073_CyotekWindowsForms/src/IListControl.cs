using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A list or combo box whose items an IListControlRenderer draws.
  /// </summary>
  public interface IListControl
  {
    #region Properties

    Color BackColor { get; set; }

    Rectangle ClientRectangle { get; }

    Size ClientSize { get; }

    int DefaultItemHeight { get; set; }

    Font Font { get; set; }

    Color ForeColor { get; set; }

    bool FullRowSelect { get; set; }

    bool HideSelection { get; }

    Color HighlightBackColor { get; set; }

    Color HighlightForeColor { get; set; }

    Color HotTrackColor { get; set; }

    ImageList ImageList { get; set; }

    bool IsDroppedDown { get; }

    IList Items { get; }

    bool WordWrap { get; }

    #endregion Properties
  }
}
