/*
 * Holds GIF-specific settings on top of Animation. The pixel aspect ratio is written by GifEncoder
 * into the logical screen descriptor. The version string is set from resources when the object is
 * constructed.
 */
using System.ComponentModel;

namespace Cyotek.Drawing
{
  public class GifAnimation : Animation
  {
    #region Fields

    private byte pixelAspectRatio;

    #endregion

    #region Constructors

    public GifAnimation()
    {
      this.Version = Resources.Strings.GifVersion;
    }

    #endregion

    #region Public Properties

    [Category("Appearance")]
    [DefaultValue(0)]
    public byte PixelAspectRatio
    {
      get { return this.pixelAspectRatio; }
      set { this.UpdateAssignment(ref this.pixelAspectRatio, value, nameof(this.PixelAspectRatio)); }
    }

    [Browsable(false)]
    public string Version { get; internal set; }

    #endregion

    #region Public Methods

    public override IAnimation Clone()
    {
      GifAnimation result;

      // The cast throws InvalidCastException unless the base clone is a GifAnimation; the two GIF
      // fields are then copied onto it.
      result = (GifAnimation)base.Clone();
      result.PixelAspectRatio = this.pixelAspectRatio;
      result.Version = this.Version;

      return result;
    }

    #endregion
  }
}
