using System;
using System.Drawing;

namespace Cyotek.Spriter
{
  /// <summary>
  /// Provides data for sprite image processing events
  /// </summary>
  public class ImageEventArgs : EventArgs
  {
    #region Fields

    /// <summary>
    /// Carries the image for an event about sprite image processing.
    /// </summary>
    private Image _image;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageEventArgs" /> class.
    /// </summary>
    /// <param name="image">The image.</param>
    public ImageEventArgs(Image image)
      : this()
    {
      this.Image = image;
    }

    /// <summary>
    /// Lets derived types build the arguments without supplying an image.
    /// </summary>
    protected ImageEventArgs()
    {
    }

    #endregion Constructors

    #region Properties

    public Image Image
    {
      get { return _image; }
      set { _image = value; }
    }

    #endregion Properties
  }
}
