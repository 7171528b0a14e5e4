/*
 * Mirrors each selected, valid frame from left to right. Frames of 8-bit depth or less are flipped
 * by rewriting their indexed pixel bytes row by row. Deeper frames are wrapped in a PixelMap, and
 * its FlipHorizontal result replaces the raw pixel data. The base Execute runs before any frame is
 * touched.
 */
using System.Drawing;
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ImageFlipHorizontalCommand : AnimatorFrameCommand
  {
    #region Constructors

    public ImageFlipHorizontalCommand(IApplication application)
      : base(application, "ImageFlipHorizontalCommand")
    {
      this.Accelerator = 'h';
      this.SmallImageName = "resource://flip-horizontal.png";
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
          // A separate output buffer is needed: writing into data itself would overwrite source
          // pixels that have not been read yet.
          pixels = new byte[data.Length];
          width = frame.Width;
          height = frame.Height;

          for (int y = 0; y < height; y++)
          {
            for (int x = 0; x < width; x++)
            {
              int src;
              int dest;

              // The indexing treats the data as one byte per pixel, in rows exactly width bytes
              // long.
              src = y * width + x;
              // Only the column is mirrored. For example, with width 4, x 0 lands in column 3 and
              // x 3 lands in column 0.
              dest = y * width + (width - 1 - x);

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
          flippedPixelMap = pixelMap.FlipHorizontal();

          frame.RawPixelData = flippedPixelMap.ToArray();
        }
      }
    }

    #endregion
  }
}
