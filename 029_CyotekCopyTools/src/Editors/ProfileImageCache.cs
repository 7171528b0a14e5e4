/*
 * Draws and caches one picture per copy profile: the source endpoint's image, an arrow, the
 * destination's image, and a delete overlay on the source for move-and-delete. Bitmaps are keyed
 * by image size, copy mode and the runtime types of the two definitions, so profiles that match on
 * these share one. GetMaximumSize and GetImageKey follow the same layout and the same key parts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  public static class ProfileImageCache
  {
    #region Constants

    private static readonly Size _arrowSize = new Size(4, 6);

    #endregion

    #region Fields

    private static readonly IDictionary<Tuple<ImageSize, CopyMode, Type, Type>, Image> _cache;

    private static readonly object _lock;

    #endregion

    #region Constructors

    static ProfileImageCache()
    {
      _cache = new Dictionary<Tuple<ImageSize, CopyMode, Type, Type>, Image>();
      _lock = new object();
    }

    #endregion

    #region Methods

    public static Image GetImage(Profile profile, ImageSize size)
    {
      return GetImage(profile.CopyMode, profile.Source, profile.Destination, size);
    }

    public static Image GetImage(CopyMode copyMode, EndPointDefinition source, EndPointDefinition destination, ImageSize size)
    {
      Image image;

      if (source != null)
      {
        Tuple<ImageSize, CopyMode, Type, Type> key;

        key = Tuple.Create(size, copyMode, source.GetType(), destination != null ? destination.GetType() : null);

        if (!_cache.TryGetValue(key, out image))
        {
          Image sourceImage;
          Image destinationImage;
          Image overlay;

          sourceImage = size == ImageSize.Small ? source.SmallImage : source.LargeImage;
          destinationImage = destination == null ? null : size == ImageSize.Small ? destination.SmallImage : destination.LargeImage;
          overlay = null;

          // Width is the source width, the arrow width and 2 pixels of spacing, plus the
          // destination width. With two 16-pixel images that gives 16 + 4 + 2 + 16 = 38.
          int width = sourceImage.Width + _arrowSize.Width + 2;
          int height;
          if (destinationImage != null)
          {
            width += destinationImage.Width;
            height = Math.Max(sourceImage.Height, destinationImage.Height);
          }
          else
          {
            // Without a destination the source width is counted twice, so the picture is as wide
            // as a two-image one of that size.
            width += sourceImage.Width;
            height = sourceImage.Height;
          }

          image = new Bitmap(width, height, PixelFormat.Format32bppArgb);

          using (Graphics g = Graphics.FromImage(image))
          {
            Rectangle sourceRectangle;

            // Shifting right by one halves the spare height so the image is centred vertically: a
            // 16-pixel image in a 20-pixel picture starts at y = 2.
            sourceRectangle = new Rectangle(0, (height - sourceImage.Height) >> 1, sourceImage.Width, sourceImage.Height);

            g.Clear(Color.Transparent);
            g.DrawImage(sourceImage, sourceRectangle);

            if (copyMode == CopyMode.MoveAndDelete)
            {
              overlay = Icons.OverlayDelete;
            }

            if (overlay != null)
            {
              Point overlayLocation;

              // The position is worked out from sizes only, aligned to the bottom right of an area
              // the size of the source image at the origin.
              overlayLocation = RenderSupport.GetPointAligned(overlay.Size, sourceRectangle.Size, ContentAlignment.BottomRight);

              g.DrawImage(overlay, new Rectangle(overlayLocation, overlay.Size));
            }

            if (destinationImage != null)
            {
              Rectangle destinationRectangle;

              destinationRectangle = new Rectangle(width - destinationImage.Width, (height - destinationImage.Height) >> 1, destinationImage.Width, destinationImage.Height);

              g.DrawImage(destinationImage, destinationRectangle);

              // The arrow sits one pixel right of the source image and is drawn only when there is
              // a destination.
              ShapePaint.DrawArrowHead(g, new Rectangle(sourceImage.Width + 1, (height - _arrowSize.Height) / 2, _arrowSize.Width, _arrowSize.Height), SystemColors.GrayText, Direction.Right);
            }
          }

          // The lookup above runs unlocked, so another caller may already have stored this key. In
          // that case the new bitmap is not added, but this call still returns it.
          lock (_lock)
          {
            if (!_cache.ContainsKey(key))
            {
              _cache.Add(key, image);
            }
          }
        }
      }
      else
      {
        image = null;
      }

      return image;
    }

    public static string GetImageKey(Profile profile)
    {
      return GetImageKey(profile.CopyMode, profile.Source, profile.Destination);
    }

    public static Size GetMaximumSize(ImageSize size)
    {
      int height;
      Size overlaySize;
      int maxFolderWidth;

      height = _arrowSize.Height;
      overlaySize = _arrowSize;
      maxFolderWidth = 0;

      foreach (EndPointDefinition endPoint in EndPointManager.All)
      {
        Image image;

        image = size == ImageSize.Small ? endPoint.SmallImage : endPoint.LargeImage;

        maxFolderWidth = Math.Max(maxFolderWidth, image.Width);
        height = Math.Max(height, image.Height);
      }

      overlaySize = _arrowSize;

      // Mirrors the width rule of GetImage with the widest endpoint image in both slots: a widest
      // image of 16 gives 4 + 2 + 32 = 38.
      return new Size(overlaySize.Width + 2 + maxFolderWidth * 2, height);
    }

    private static Image GetImage(CopyMode copyMode, EndPointConfiguration sourceConfiguration, EndPointConfiguration destinationConfiguration, ImageSize size)
    {
      return GetImage(copyMode, sourceConfiguration?.Definition, destinationConfiguration?.Definition, size);
    }

    private static string GetImageKey(CopyMode copyMode, EndPointConfiguration sourceConfiguration, EndPointConfiguration destinationConfiguration)
    {
      EndPointDefinition source;
      EndPointDefinition destination;

      source = sourceConfiguration?.Definition;
      destination = destinationConfiguration?.Definition;

      // The key joins the copy mode and the type handle values of the endpoint definitions with
      // hyphens. Without a destination it has two parts, and without a source it is null.
      return source != null && destination != null
        ? copyMode + "-" + source.GetType().TypeHandle.Value + "-" + destination.GetType().TypeHandle.Value
        : source != null
          ? copyMode + "-" + source.GetType().TypeHandle.Value
          : null;
    }

    #endregion
  }
}
