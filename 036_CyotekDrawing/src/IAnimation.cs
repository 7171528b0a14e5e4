/*
 * Describes an animation that raises property-change notifications and exposes its frames,
 * palette, canvas size (as Size and as Width and Height), comment, file name and looping settings.
 * Beyond property access, implementations must support cloning and copying, frame creation,
 * palette building and application, resizing and saving through an AnimationEncoder.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace Cyotek.Drawing
{
  public interface IAnimation : INotifyPropertyChanged
  {
    int BackgroundColorIndex { get; set; }

    string Comment { get; set; }

    string FileName { get; set; }

    IAnimationFrameCollection Frames { get; set; }

    int Height { get; set; }

    int LoopCount { get; set; }

    ArgbColorPalette Palette { get; set; }

    AnimationRepeatMode RepeatMode { get; set; }

    Size Size { get; set; }

    int Width { get; set; }

    void ApplyPalette(ArgbColorPalette palette);

    void ApplyPalette(ArgbColorPalette palette, IEnumerable<IAnimationFrame> frames);

    IAnimation Clone();

    void CopyFrom(IAnimation animation);

    IAnimationFrame CreateFrame();

    IAnimationFrame CreateFrame(Image image);

    /// <summary>
    /// Four CreatePalette overloads cover every combination of an optional colour limit and an
    /// optional source frame sequence.
    /// </summary>
    ArgbColorPalette CreatePalette(int maxColors, IEnumerable<IAnimationFrame> sourceFrames);

    ArgbColorPalette CreatePalette(IEnumerable<IAnimationFrame> sourceFrames);

    ArgbColorPalette CreatePalette(int maxColors);

    ArgbColorPalette CreatePalette();

    Size GetMinimumSize();

    /// <summary>
    /// Resize takes an interpolation mode for scaling content, while ResizeCanvas takes an
    /// AnchorEdge to place existing content within the new size.
    /// </summary>
    void Resize(Size size, InterpolationMode interpolationMode);

    void ResizeCanvas(Size size, AnchorEdge anchorEdge);

    void Save(string fileName, Cyotek.Drawing.Imaging.AnimationEncoder encoder);

    void Save(Stream stream, Cyotek.Drawing.Imaging.AnimationEncoder encoder);
  }
}
