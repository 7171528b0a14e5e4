using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines the layout and selection elements of a list control.
  /// </summary>
  internal interface IListControl2
  {
    #region Properties

    /// <summary>
    /// Gets the number of columns.
    /// </summary>
    int Columns { get; }

    /// <summary>
    /// Gets or sets the height of an item.
    /// </summary>
    int ItemHeight { get; set; }

    /// <summary>
    /// Gets the width of an item.
    /// </summary>
    int ItemWidth { get; }

    /// <summary>
    /// Gets a value indicating whether multiple items can be selected.
    /// </summary>
    bool MultiSelect { get; }

    /// <summary>
    /// Gets the orientation of the list.
    /// </summary>
    Orientation Orientation { get; }

    /// <summary>
    /// Gets the number of rows.
    /// </summary>
    int RowCount { get; }

    /// <summary>
    /// Gets or sets the index of the selected item.
    /// </summary>
    int SelectedIndex { get; set; }

    /// <summary>
    /// Gets the indices of the selected items.
    /// </summary>
    IList<int> SelectedIndices { get; }

    /// <summary>
    /// Gets the index of the first visible item.
    /// </summary>
    int TopItem { get; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Suspends painting until <see cref="EndUpdate"/> is called.
    /// </summary>
    void BeginUpdate();

    /// <summary>
    /// Resumes painting suspended by <see cref="BeginUpdate"/>.
    /// </summary>
    void EndUpdate();

    /// <summary>
    /// Gets the bounds of the item at the specified index.
    /// </summary>
    /// <param name="index">The index of the item.</param>
    /// <returns>The item bounds.</returns>
    Rectangle GetItemRectangle(int index);

    /// <summary>
    /// Gets the index of the item at the specified location.
    /// </summary>
    /// <param name="x">The x co-ordinate.</param>
    /// <param name="y">The y co-ordinate.</param>
    /// <returns>The index of the item.</returns>
    int HitTest(int x, int y);

    /// <summary>
    /// Redraws the control.
    /// </summary>
    void Refresh();

    #endregion Methods
  }
}
