using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A DrawItemEventArgs with the item being drawn, its image and the left offset of its content.
  /// </summary>
  public class ListControlDrawItemEventArgs : DrawItemEventArgs
  {
    #region Constructors

    public ListControlDrawItemEventArgs(DrawItemEventArgs e, ImageComboItem item)
      : base(e.Graphics, e.Font, e.Bounds, e.Index, e.State, e.ForeColor, e.BackColor)
    {
      this.Item = item;
    }

    #endregion Constructors

    #region Properties

    public Image Image { get; set; }

    public ImageComboItem Item { get; }

    public int Offset { get; set; }

    #endregion Properties
  }
}
