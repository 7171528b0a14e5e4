/*
 * Holds the settings for resizing an animation and keeps linked values in step, raising change
 * notifications through the base class's UpdateAssignment. Width, Height, Size and Percentage feed
 * one another. In Absolute mode, a width or height change goes through SetWidth or SetHeight,
 * which clamp to MinimumSize and MaximumSize and, with KeepAspectRatio, derive the other side from
 * OriginalSize. In Relative mode, Percentage scales OriginalSize into Size. The Size setter
 * recomputes Percentage and pushes its values into Width and Height, while
 * _updatingKeepAspectRatio blocks re-entry.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.Windows.Forms
{
  public class ResizeOptions : PropertyNotificationObject
  {
    #region Fields

    private AnchorEdge _anchor;
    private int _height;
    private bool _keepAspectRatio;
    private Size _maximumSize;
    private Size _minimumSize;
    private Size _originalSize;
    private int _percentage;
    private ResampleMode _resampleMode;
    private Size _size;
    private SizeMode _sizeMode;
    /// <summary>
    /// Re-entrancy guard, true while the Size setter runs, so the nested Size and KeepAspectRatio
    /// assignments it triggers skip their follow-up work.
    /// </summary>
    private bool _updatingKeepAspectRatio;
    private int _width;

    #endregion

    #region Constructors

    /// <summary>
    /// SizeMode is set first so the later assignments are handled under Absolute rules; with Width
    /// still 0, the SetWidth call from the KeepAspectRatio assignment does nothing.
    /// </summary>
    public ResizeOptions()
    {
      this.SizeMode = SizeMode.Absolute;
      this.KeepAspectRatio = true;
      this.Percentage = 100;
      this.MaximumSize = Cyotek.Drawing.Animation.MaximumSize;
      this.Anchor = AnchorEdge.TopLeft;
      this.ResampleMode = ResampleMode.NearestNeighbor;
    }

    #endregion

    #region Properties

    public virtual AnchorEdge Anchor
    {
      get
      {
        return _anchor;
      }
      set
      {
        this.UpdateAssignment<AnchorEdge>(ref _anchor, value);
      }
    }

    public virtual int Height
    {
      get
      {
        return _height;
      }
      set
      {
        if (this.UpdateAssignment(ref _height, value) && this.SizeMode == SizeMode.Absolute)
        {
          this.SetHeight(value);
        }
      }
    }

    public virtual bool KeepAspectRatio
    {
      get
      {
        return _keepAspectRatio;
      }
      set
      {
        if (this.UpdateAssignment(ref _keepAspectRatio, value) && this.SizeMode == SizeMode.Absolute)
        {
          if (!_updatingKeepAspectRatio)
          {
            this.SetWidth(this.Width);
          }
        }
      }
    }

    public virtual Size MaximumSize
    {
      get
      {
        return _maximumSize;
      }
      set
      {
        this.UpdateAssignment<Size>(ref _maximumSize, value);
      }
    }

    public virtual Size MinimumSize
    {
      get
      {
        return _minimumSize;
      }
      set
      {
        if (this.UpdateAssignment(ref _minimumSize, value))
        {
          // A positive minimum on either side replaces the whole Size with the minimum, width and
          // height together, not just the side that was too small.
          if (value.Width > 0 && this.Size.Width < value.Width)
          {
            this.Size = value;
          }
          else if (value.Height > 0 && this.Size.Height < value.Height)
          {
            this.Size = value;
          }
        }
      }
    }

    public virtual Size OriginalSize
    {
      get
      {
        return _originalSize;
      }
      set
      {
        // Seeds Size from the original only while nothing has been sized yet, so an existing Width
        // or Height is kept when a new original arrives.
        if (this.UpdateAssignment(ref _originalSize, value) && this.SizeMode == SizeMode.Absolute &&
            this.Width == 0 && this.Height == 0)
        {
          this.Size = value;
        }
      }
    }

    public virtual int Percentage
    {
      get
      {
        return _percentage;
      }
      set
      {
        // In other modes the value is only stored; the Size setter also writes it.
        if (this.UpdateAssignment(ref _percentage, value) && this.SizeMode == SizeMode.Relative)
        {
          this.PerformResize(value);
        }
      }
    }

    public virtual ResampleMode ResampleMode
    {
      get
      {
        return _resampleMode;
      }
      set
      {
        this.UpdateAssignment<ResampleMode>(ref _resampleMode, value);
      }
    }

    public virtual Size Size
    {
      get
      {
        return _size;
      }
      set
      {
        if (this.UpdateAssignment(ref _size, value) && !_updatingKeepAspectRatio)
        {
          double o;
          Size original;
          bool keepAspectRatio;

          // Set before the Percentage, Width and Height assignments below, so their setters' calls
          // back into Size through PerformResize, SetWidth or SetHeight stop at the guard instead
          // of recursing.
          _updatingKeepAspectRatio = true;

          original = this.OriginalSize;
          // Percentage is the new width as a share of the original width: an original 200 wide and
          // a size 50 wide give o = 2 and Percentage 25.
          o = original.Width / 100d;

          this.Percentage = Convert.ToInt32(_size.Width / o);

          keepAspectRatio = this.KeepAspectRatio;
          // The ratio is turned off so Width and Height are each taken as given, not derived from
          // each other; restoring it afterwards does not resize because the guard is still set.
          this.KeepAspectRatio = false;

          this.Width = value.Width;
          this.Height = value.Height;

          this.KeepAspectRatio = keepAspectRatio;

          _updatingKeepAspectRatio = false;
        }
      }
    }

    public virtual SizeMode SizeMode
    {
      get
      {
        return _sizeMode;
      }
      set
      {
        if (this.UpdateAssignment(ref _sizeMode, value))
        {
          switch (value)
          {
            case SizeMode.Absolute:
              // Re-applies the current Width and Height through the Size setter, which also
              // recomputes Percentage.
              this.Size = new Size(this.Width, this.Height);
              break;
            case SizeMode.Relative:
              this.PerformResize(this.Percentage);
              break;
            case SizeMode.Percentage:
              // each frame is sized from its own size (GetPercentageSize)
              break;
            default:
              throw new ArgumentOutOfRangeException();
          }
        }
      }
    }

    public virtual int Width
    {
      get
      {
        return _width;
      }
      set
      {
        if (this.UpdateAssignment(ref _width, value) && this.SizeMode == SizeMode.Absolute)
        {
          this.SetWidth(value);
        }
      }
    }

    private double AspectRatio
    {
      get
      {
        // NaN when OriginalSize is 0x0; SetWidth and SetHeight test for this before using it.
        return ((double)this.OriginalSize.Width / this.OriginalSize.Height);
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Maps ResampleMode to the GDI+ interpolation setting; an unrecognised value throws.
    /// </summary>
    public InterpolationMode GetInterpolationMode()
    {
      InterpolationMode interpolation;

      switch (this.ResampleMode)
      {
        case ResampleMode.NearestNeighbor:
          interpolation = InterpolationMode.NearestNeighbor;
          break;
        case ResampleMode.Bicubic:
          interpolation = InterpolationMode.HighQualityBilinear;
          break;
        case ResampleMode.Bilinear:
          interpolation = InterpolationMode.HighQualityBilinear;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      return interpolation;
    }

    public Size GetPercentageSize(Size size)
    {
      return this.GetPercentageSize(size, this.Percentage);
    }

    /// <summary>
    /// Raises value to small, then caps it at large only when large exceeds small, so a zero
    /// maximum means no upper limit. With min 10 and max 0, 5 becomes 10 and 900 stays 900; with
    /// min 0 and max 300, 500 becomes 300.
    /// </summary>
    private int EnsureMaximum(int value, int small, int large)
    {
      if (value < small)
      {
        value = small;
      }

      if (value > large && large > small)
      {
        value = large;
      }

      return value;
    }

    private int GetFinalHeight(int height)
    {
      return this.EnsureMaximum(height, this.MinimumSize.Height, this.MaximumSize.Height);
    }

    private int GetFinalWidth(int width)
    {
      return this.EnsureMaximum(width, this.MinimumSize.Width, this.MaximumSize.Width);
    }

    private Size GetPercentageSize(Size size, int percentage)
    {
      int width;
      int height;
      double factor;

      // Convert.ToInt32 rounds halves to even: 33x21 at 50% gives 16.5 and 10.5, which become
      // 16x10.
      factor = percentage / 100d;
      width = Convert.ToInt32(size.Width * factor);
      height = Convert.ToInt32(size.Height * factor);

      return new Size(width, height);
    }

    private void SetHeight(int value)
    {
      // Ignores zero or negative heights and a NaN ratio. With an original of 200x100 (ratio 2)
      // and the ratio kept, height 40 gives width 80.
      if (value > 0 && !(this.KeepAspectRatio && double.IsNaN(this.AspectRatio)))
      {
        int width = this.GetFinalWidth(this.KeepAspectRatio ? Convert.ToInt32(value * this.AspectRatio) : this.Width);
        int height = this.GetFinalHeight(value);

        // Assigning Width goes through its setter, which in Absolute mode calls SetWidth when the
        // width changed.
        this.Width = width;
        this.Size = new Size(width, height);
      }
    }

    private void PerformResize(int value)
    {
      // Zero or negative percentages leave Size unchanged.
      if (value > 0)
      {
        this.Size = this.GetPercentageSize(this.OriginalSize, value);
      }
    }

    private void SetWidth(int value)
    {
      if (value > 0 && !(this.KeepAspectRatio && double.IsNaN(this.AspectRatio)))
      {
        int width = this.GetFinalWidth(value);
        // With the ratio kept, height is width divided by the ratio, so an original of 200x100 and
        // width 50 give height 25; otherwise the current Height is clamped.
        int height = this.GetFinalHeight(this.KeepAspectRatio ? Convert.ToInt32(value / this.AspectRatio) : this.Height);

        this.Height = height;
        this.Size = new Size(width, height);
      }
    }

    #endregion
  }
}
