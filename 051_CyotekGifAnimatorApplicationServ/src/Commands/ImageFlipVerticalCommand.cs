/*
 * Turns each selected, valid frame upside down. Frames of 8-bit depth or less have their indexed
 * pixel bytes rewritten, with rows taken in reverse order. Deeper frames are wrapped in a
 * PixelMap, and its FlipVertical result replaces the raw pixel data. The base Execute runs before
 * any frame is touched.
 */
using System.Drawing;
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ImageFlipVerticalCommand : AnimatorFrameCommand
  {
    #region Constructors

    public ImageFlipVerticalCommand(IApplication application)
      : base(application, "ImageFlipVerticalCommand")
    {
      this.Accelerator = 'v';
      this.SmallImageName = "resource://flip-vertical.png";
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      foreach (IAnimationFrame frame in this.Document.SelectedFrames.Where(e => e.IsValid()))
      {
        if (frame.ColorDepth <= ColorDepth.Depth8Bit)
        {
          byte[] pixels;
          int width;
          int height;
          byte[] data;

          data = frame.IndexedPixelData;
          // A separate output buffer keeps source rows intact while they are copied, since rows
          // are read in a different order than they are written.
          pixels = new byte[data.Length];
          width = frame.Width;
          height = frame.Height;

          for (int y = 0; y < height; y++)
          {
            for (int x = 0; x < width; x++)
            {
              int src;
              int dest;

              // Only the row is mirrored. For example, with height 3, output row 0 reads source
              // row 2 and output row 2 reads source row 0.
              src = (height - (y + 1)) * width + x;
              dest = y * width + x;

              pixels[dest] = data[src];
            }
          }

          frame.IndexedPixelData = pixels;
        }
        else
        {
          PixelMap pixelMap;
          PixelMap flippedPixelMap;

          pixelMap = new PixelMap(frame.Size, frame.RawPixelData);
          flippedPixelMap = pixelMap.FlipVertical();

          frame.RawPixelData = flippedPixelMap.ToArray();
        }
      }
    }

    #endregion
  }
}
