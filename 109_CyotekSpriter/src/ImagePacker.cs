/*
 * Computes a sprite sheet size and a position for each included image by repeatedly trying a
 * RectanglePacker at a candidate size. Pack gathers image sizes and an ordered list of unlocked
 * image files, then starts from the maximum size. PackImages shrinks the sheet to fit what was
 * placed, or grows it along the chosen orientation, until a pass settles. Each pass through
 * TryPackImages reserves the locked images at their current bounds before placing the rest. Pack
 * then copies the final bounds back onto the project's images. Any padding and power-of-two
 * rounding are applied throughout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Cyotek.Drawing;
using Cyotek.Packing;

namespace Cyotek.Spriter
{
  internal class ImagePacker
  {
    #region Fields

    private List<string> fileNames;

    private Dictionary<string, Rectangle> imageBounds;

    private Dictionary<string, Size> imageSizes;

    private int growthStep;

    private Size maximumSize;

    private Size minimumSize;

    private Orientation orientation;

    private int height;

    private int width;

    private Type packerType;

    private BoxPadding padding;

    private SpriterProject project;

    private Size smallestImageSize;

    private bool sortImages = true;

    private bool powerOfTwo;

    #endregion Fields

    #region Constructors

    public ImagePacker(Type packerType, SpriterProject project)
    {
      // IsAssignableFrom returns false for null, so a null packer type is rejected here as well.
      if (!typeof(RectanglePacker).IsAssignableFrom(packerType))
      {
        throw new ApplicationException(ae.re(28655));
      }
      else
      {
        this.packerType = packerType;
        this.project = project;
      }
    }

    #endregion Constructors

    #region Properties

    public int GrowthStep
    {
      get { return this.growthStep; }
      set
      {
        // Zero or negative steps are rejected because PackImages adds this value to grow the sheet
        // after a failed pass.
        if (value < 1)
        {
          throw new ArgumentException(ae.re(28427), ae.re(28543));
        }

        this.growthStep = value;
      }
    }

    public Size MaximumSize
    {
      get { return this.maximumSize; }
      set { this.maximumSize = value; }
    }

    public Size MinimumSize
    {
      get { return this.minimumSize; }
      set { this.minimumSize = value; }
    }

    public Orientation Orientation
    {
      get { return this.orientation; }
      set { this.orientation = value; }
    }

    public Type PackerType
    {
      get { return this.packerType; }
      protected set { this.packerType = value; }
    }

    public BoxPadding Padding
    {
      get { return this.padding; }
      set { this.padding = value; }
    }

    public SpriterProject Project
    {
      get { return this.project; }
      set { this.project = value; }
    }

    public Size SmallestImageSize
    {
      get { return this.smallestImageSize; }
      protected set { this.smallestImageSize = value; }
    }

    public bool SortImages
    {
      get { return this.sortImages; }
      set { this.sortImages = value; }
    }

    public bool PowerOfTwo
    {
      get { return this.powerOfTwo; }
      set { this.powerOfTwo = value; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Fields set here are shared by the private methods: imageSizes and fileNames must be filled
    /// before PackImages runs, since TryPackImages and CompareImageSizes read them.
    /// </summary>
    public Size Pack()
    {
      this.imageSizes = this.GetImageSizes();
      this.fileNames = this.GetImageFileNames();

      // With nothing unlocked to place, no packing runs and the sheet takes the minimum size.
      if (this.fileNames.Count != 0)
      {
        this.imageBounds = new Dictionary<string, Rectangle>();
        // Packing starts from the maximum size, and PackImages then shrinks it to the area
        // actually used.
        this.width = this.maximumSize.Width;
        this.height = this.maximumSize.Height;
        this.CalculateSmallestImageSize();
        this.PackImages();

        foreach (KeyValuePair<string, Rectangle> item in this.imageBounds)
        {
          SpriteImage image = this.project.FindImage(item.Key);

          // Entries for which the project finds no image are skipped.
          if (image != null)
          {
            image.Bounds = item.Value;
          }
        }
      }
      else
      {
        this.width = this.minimumSize.Width;
        this.height = this.minimumSize.Height;
      }

      if (this.powerOfTwo)
      {
        if (!NumericExtensions.IsPowerOfTwo(this.width))
        {
          this.width = CyotekMath.NextPowerOfTwo(this.width);
        }

        if (!NumericExtensions.IsPowerOfTwo(this.height))
        {
          this.height = CyotekMath.NextPowerOfTwo(this.height);
        }
      }

      return new Size(this.width, this.height);
    }

    /// <summary>
    /// Locked images are left out because TryPackImages places them at their existing bounds.
    /// Effect images are always added.
    /// </summary>
    private List<string> GetImageFileNames()
    {
      List<string> filenames = new List<string>();

      foreach (SpriteImage image in this.project.Images)
      {
        if (image.IsIncluded && !image.IsLocked)
        {
          filenames.Add(image.GetFileName());
        }
      }

      foreach (SpriteImage image in this.project.Effects.EffectImages)
      {
        filenames.Add(image.GetFileName());
      }

      if (this.sortImages)
      {
        filenames.Sort(this.CompareImageSizes);
      }

      return filenames;
    }

    /// <summary>
    /// Unlike the file list, this map also holds locked images. Dictionary.Add throws if two images
    /// share a file name.
    /// </summary>
    private Dictionary<string, Size> GetImageSizes()
    {
      Dictionary<string, Size> dictionary = new Dictionary<string, Size>();

      foreach (SpriteImage image in this.project.Images)
      {
        if (image.IsIncluded)
        {
          dictionary.Add(image.GetFileName(), image.Size);
        }
      }

      foreach (SpriteImage image in this.project.Effects.EffectImages)
      {
        dictionary.Add(image.GetFileName(), image.Size);
      }

      return dictionary;
    }

    /// <summary>
    /// Orders wider images first, then taller ones for equal widths: 100x20 comes before 80x90, and
    /// 100x50 before 100x20.
    /// </summary>
    private int CompareImageSizes(string x, string y)
    {
      Size size = imageSizes[x];
      int result = 0;

      if (result == 0)
      {
        int width = size.Width;

        Size size2 = imageSizes[y];
        result = -width.CompareTo(size2.Width);
      }

      if (result == 0)
      {
        int height = size.Height;

        Size size2 = imageSizes[y];
        result = -height.CompareTo(size2.Height);
      }

      return result;
    }

    /// <summary>
    /// Each pass repacks from scratch. The first successful pass shrinks the sheet to the extent of
    /// the placed images and retries until that extent matches the sheet. A failed pass switches to
    /// growing, and the next success ends the loop.
    /// </summary>
    private void PackImages()
    {
      DateTime now = DateTime.Now;
      Dictionary<string, Rectangle> results = new Dictionary<string, Rectangle>();
      int imageWidth = this.width;
      int imageHeight = this.height;
      bool complete = false;
      bool isExpanding = false;

      do
      {
        TimeSpan elapsed = (DateTime.Now - now);

        // Gives up after 15 seconds so that a sheet that never settles cannot loop forever.
        if (elapsed.TotalSeconds > 15.0d)
        {
          throw new PackException(ae.re(26840));
        }

        if (!this.TryPackImages(imageWidth, imageHeight, results))
        {
          // Results include the locked images, so an empty result means not even the first
          // rectangle fit.
          if (results.Count == 0)
          {
            throw new OutOfSpaceException(ae.re(26875));
          }

          isExpanding = true;

          switch (this.orientation)
          {
            case Orientation.Horizontal:
              if (this.powerOfTwo)
              {
                // In power-of-two mode, growth adds the minimum width and rounds up instead of
                // using GrowthStep.
                imageWidth = CyotekMath.NextPowerOfTwo(imageWidth + this.minimumSize.Width);
              }
              else
              {
                imageWidth += this.growthStep;
              }
              break;
            case Orientation.Vertical:
              if (this.powerOfTwo)
              {
                imageHeight = CyotekMath.NextPowerOfTwo(imageHeight + this.minimumSize.Height);
              }
              else
              {
                imageHeight += this.growthStep;
              }
              break;
          }
        }
        else
        {
          // Example without padding or rounding: if the placed images reach right 160 and bottom
          // 50 on a 512x512 sheet, the next pass tries 160x50. The loop ends when a pass
          // reproduces the same extent.
          if (!isExpanding)
          {
            int resultWidth = 0;
            int resultHeight = 0;

            foreach (KeyValuePair<string, Rectangle> item in results)
            {
              // Right and bottom padding are added because the stored rectangles exclude padding.
              resultWidth = Math.Max(resultWidth, item.Value.Right + this.padding.Right);
              resultHeight = Math.Max(resultHeight, item.Value.Bottom + this.padding.Bottom);
            }

            if (this.powerOfTwo)
            {
              resultWidth = CyotekMath.NextPowerOfTwo(resultWidth);
              resultHeight = CyotekMath.NextPowerOfTwo(resultHeight);
            }

            resultWidth = Math.Max(resultWidth, this.minimumSize.Width);
            resultHeight = Math.Max(resultHeight, this.minimumSize.Height);

            if (resultWidth == imageWidth && resultHeight == imageHeight)
            {
              complete = true;
            }

            imageWidth = resultWidth;
            imageHeight = resultHeight;
          }
          else
          {
            complete = true;
          }

          // A zero maximum disables the check. Otherwise the sheet may not exceed the maximum on
          // the axis that is not being grown.
          if ((this.maximumSize.Width > 0 && imageWidth > this.maximumSize.Width && this.orientation == Orientation.Vertical) || (this.maximumSize.Height > 0 && imageHeight > this.maximumSize.Height && this.orientation == Orientation.Horizontal))
          {
            throw new OutOfSpaceException(ae.re(27119));
          }
        }
      } while (!complete);

      this.imageBounds = new Dictionary<string, Rectangle>(results);

      this.width = imageWidth;
      this.height = imageHeight;
    }

    private void CalculateSmallestImageSize()
    {
      // The result stays at int.MaxValue if the map is empty, but Pack calls this only when there
      // are files to pack.
      int width = int.MaxValue;
      int height = int.MaxValue;

      foreach (KeyValuePair<string, Size> item in this.imageSizes)
      {
        width = Math.Min(width, item.Value.Width);
        height = Math.Min(height, item.Value.Height);
      }

      this.smallestImageSize = new System.Drawing.Size(width, height);
    }

    /// <summary>
    /// Returns false at the first image that does not fit, leaving the dictionary partly filled for
    /// the caller's empty check.
    /// </summary>
    private bool TryPackImages(int width, int height, IDictionary<string, Rectangle> images)
    {
      Size size;
      Point result;
      bool packed = true;

      images.Clear();

      foreach (SpriteImage item in this.project.Images.Where(candidate => candidate.IsIncluded && candidate.IsLocked))
      {
        images.Add(item.FileName, item.Bounds);
      }

      // The packer type must have a constructor taking width and height, or Activator throws.
      RectanglePacker packer = (RectanglePacker)Activator.CreateInstance(this.packerType, width, height);

      // The locked areas are registered with the packer so that new images are not placed over
      // them.
      foreach (SpriteImage image in this.project.Images.Where(candidate => candidate.IsIncluded && candidate.IsLocked))
      {
        packer.AddRectangle(this.project.GetPaddedBounds(image));
      }

      foreach (string filename in this.fileNames)
      {
        size = this.imageSizes[filename];
        // The request includes padding, and the stored rectangle is then shifted by the left and
        // top padding at the unpadded size. For example, with padding 2 on each side, a 32x32
        // image placed at (10,10) is stored as (12,12,32,32).
        packed = packer.TryPack(size.Width + this.padding.Horizontal, size.Height + this.padding.Vertical, out result);

        if (!packed)
        {
          break;
        }

        images.Add(filename, new Rectangle(result.X + this.padding.Left, result.Y + this.padding.Top, size.Width, size.Height));
      }

      return packed;
    }

    #endregion Methods
  }
}
