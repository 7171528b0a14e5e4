using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines options relating to the appearance of a <see cref="SplitContainer"/>
  /// </summary>
  public interface ISplitterRenderer
  {
    #region Properties

    /// <summary>
    /// The width of the splitter control
    /// </summary>
    int SplitterWidth { get; }

    /// <summary>
    /// Gets the height of the thumb line, unless zero.
    /// </summary>
    /// <value>The height of the thumb line.</value>
    int ThumbHeight { get; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Draws the splitter line, thumb and/or shading
    /// </summary>
    /// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs"/> instance containing the event data.</param>
    /// <param name="splitContainer">The split container.</param>
    void Draw(PaintEventArgs e, SplitContainer splitContainer);

    #endregion Methods
  }
}
