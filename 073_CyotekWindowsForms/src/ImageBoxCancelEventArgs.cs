using System.ComponentModel;
using System.Drawing;

namespace Cyotek.Windows.Forms
{
  public class ImageBoxCancelEventArgs : CancelEventArgs
  {
    #region Constructors

    public ImageBoxCancelEventArgs(Point location)
    {
      this.Location = location;
    }

    #endregion Constructors

    #region Properties

    public Point Location { get; }

    #endregion Properties
  }
}
