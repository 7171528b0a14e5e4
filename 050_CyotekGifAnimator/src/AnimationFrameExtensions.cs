/*
 * Summarises animation frames as combinations of AnimationFrameState flags. The single-frame
 * GetState reads the frame's palette choice, transparency, colour depth, size and location. The
 * array overload ORs the per-frame results together, and adds DifferentPalettes when any later
 * frame's palette does not match the first frame's.
 */
using System.Drawing;
using System.Linq;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator
{
  public static class AnimationFrameExtensions
  {
    #region Methods

    public static AnimationFrameState GetState(this IAnimationFrame frame)
    {
      AnimationFrameState state;

      state = AnimationFrameState.None;

      bool useGlobal = frame.UseGlobalPalette;
      bool transparent = frame.IsTransparent;
      ColorDepth depth = frame.ColorDepth;
      Size size = frame.Size;
      Point location = frame.Location;

      // A frame exactly as large as its owner counts as having no custom size, so it can still be
      // marked Default; for example, a 100x100 frame in a 100x100 animation gets no Size flag.
      if (frame.Owner != null && size == frame.Owner.Size)
      {
        size = Size.Empty;
      }

      if (frame.IsValid() == false)
      {
        state |= AnimationFrameState.Invalid;
      }

      if (useGlobal)
      {
        state |= AnimationFrameState.Global;
      }
      else
      {
        ArgbColorPalette palette = frame.Palette;

        // A frame that neither uses the global palette nor has a palette of its own gets neither
        // the Global nor the Local flag.
        if (palette != null)
        {
          state |= AnimationFrameState.Local;
        }
      }

      if (transparent != false)
      {
        state |= AnimationFrameState.Transparent;
      }
      else
      {
        state |= AnimationFrameState.Solid;
      }

      // NOTE frames usually aren't any bigger than 8bpp, but added for completeness
      if (depth <= ColorDepth.Depth8Bit)
      {
        state |= AnimationFrameState.Indexed;
      }
      else if (depth > ColorDepth.Depth8Bit)
      {
        state |= AnimationFrameState.Pure;
      }

      if (size.IsEmpty && location.IsEmpty)
      {
        state |= AnimationFrameState.Default; // this flag should only be set-able when all other options are clear
      }
      else
      {
        if (size.IsEmpty == false)
        {
          state |= AnimationFrameState.Size;
        }

        if (location.IsEmpty == false)
        {
          state |= AnimationFrameState.Location;
        }
      }

      return state;
    }

    public static AnimationFrameState GetState(this IAnimationFrame[] frames)
    {
      AnimationFrameState state;
      int i;

      for (state = AnimationFrameState.None, i = 0; i < frames.Length; i++)
      {
        state |= frames[i].GetState();

        // frames whose palettes hold other colours do not give one index the same colour
        if (i > 0 && !AnimationFrameExtensions.IsSamePalette(frames[0].GetPalette(), frames[i].GetPalette()))
        {
          state |= AnimationFrameState.DifferentPalettes;
        }
      }

      return state;
    }

    /// <summary>
    /// Two palettes match when they are the same object (which includes both being null), or when
    /// both are non-null and hold equal colours in the same order.
    /// </summary>
    private static bool IsSamePalette(ArgbColorPalette a, ArgbColorPalette b)
    {
      return ReferenceEquals(a, b) || (a != null && b != null && a.SequenceEqual(b));
    }

    #endregion
  }
}
