/*
 * Abstract base for commands that act on an ImageBox. The constructor passes the name to
 * CommandBase and stores the image box, which stays replaceable through a public property.
 */
using Cyotek.UI;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [Cyotek.Localizable(true)]
  public abstract class ImageBoxCommand : CommandBase
  {
    #region Fields

    private ImageBox _imageBox;

    #endregion

    #region Constructors

    protected ImageBoxCommand(string name, ImageBox imageBox)
      : base(name)
    {
      this.ImageBox = imageBox;
    }

    #endregion

    #region Properties

    public ImageBox ImageBox
    {
      get { return _imageBox; }
      set { _imageBox = value; }
    }

    #endregion
  }
}
