using System.Drawing;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines the elements of a renderer that paints the items of a list control.
  /// </summary>
  public interface IListControlRenderer
  {
    #region Properties

    /// <summary>
    /// Gets a value indicating whether hot tracking is supported.
    /// </summary>
    bool AllowHotTrack { get; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Binds the renderer to the specified list control.
    /// </summary>
    /// <param name="parent">The list control.</param>
    void Bind(IListControl parent);

    /// <summary>
    /// Draws the background of an item.
    /// </summary>
    /// <param name="parent">The list control.</param>
    /// <param name="e">The event data.</param>
    void DrawItemBackground(IListControl parent, ListControlDrawItemEventArgs e);

    /// <summary>
    /// Draws the image of an item.
    /// </summary>
    /// <param name="parent">The list control.</param>
    /// <param name="e">The event data.</param>
    void DrawItemImage(IListControl parent, ListControlDrawItemEventArgs e);

    /// <summary>
    /// Draws the text of an item.
    /// </summary>
    /// <param name="parent">The list control.</param>
    /// <param name="e">The event data.</param>
    void DrawItemText(IListControl parent, ListControlDrawItemEventArgs e);

    /// <summary>
    /// Measures the specified item.
    /// </summary>
    /// <param name="parent">The list control.</param>
    /// <param name="g">The graphics context to measure with.</param>
    /// <param name="item">The item to measure.</param>
    /// <returns>The size of the item.</returns>
    SizeF MeasureItem(IListControl parent, Graphics g, ImageComboItem item);

    #endregion Methods
  }
}
