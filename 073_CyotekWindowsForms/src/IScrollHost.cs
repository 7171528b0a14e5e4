using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// What a SelectionController needs from the scrolling list it drives.
  /// </summary>
  internal interface IScrollHost
  {
    #region Properties

    int Columns { get; }

    int FocusedIndex { get; set; }

    bool MultiSelect { get; }

    Orientation Orientation { get; }

    int PageRowCount { get; }

    int SelectedIndex { get; set; }

    IList<int> SelectedIndexList { get; }

    int TopItem { get; }

    int TotalItemCount { get; }

    #endregion Properties

    #region Methods

    void BeginUpdate();

    void EndUpdate();

    Rectangle GetItemRect(int index);

    int HitTest(int x, int y);

    void RaiseSelectedIndexChanged();

    #endregion Methods
  }
}
