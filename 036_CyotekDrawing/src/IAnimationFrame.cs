using System.ComponentModel;
using System.Drawing;
using Cyotek.Drawing.Imaging.ColorReduction;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Represents an individual frame of animation
  /// </summary>
  public interface IAnimationFrame : INotifyPropertyChanged
  {
    #region Properties

    /// <summary>
    /// Gets or sets the bounding rectangle of the frame
    /// </summary>
    /// <value>The rectangular bounds of the frame.</value>
    Rectangle Bounds { get; set; }

    /// <summary>
    /// Gets or sets the color depth.
    /// </summary>
    /// <value>The color depth, in bits per pixel.</value>
    ColorDepth ColorDepth { get; set; }

    /// <summary>
    /// Gets or sets the comment.
    /// </summary>
    /// <value>The comment.</value>
    string Comment { get; set; }

    /// <summary>
    /// Gets or sets the GIF disposal method.
    /// </summary>
    /// <value>The GIF disposal method.</value>
    GifDisposalMethod DisposalMethod { get; set; }

    /// <summary>
    /// Gets or sets the duration, in milliseconds.
    /// </summary>
    /// <value>The duration.</value>
    int Duration { get; set; }

    /// <summary>
    /// Gets or sets the height of the frame image in pixels.
    /// </summary>
    /// <value>The height.</value>
    int Height { get; set; }

    /// <summary>
    /// Gets or sets the frame index.
    /// </summary>
    /// <value>The frame index.</value>
    int Index { get; set; }

    /// <summary>
    /// Gets or sets the indexed pixel data.
    /// </summary>
    /// <value>The indexed pixel data.</value>
    byte[] IndexedPixelData { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this frame uses a mask color.
    /// </summary>
    /// <value><c>true</c> if this instance is transparent; otherwise, <c>false</c>.</value>
    bool IsTransparent { get; set; }

    /// <summary>
    /// Gets or sets the left position of the frame.
    /// </summary>
    /// <value>The left position.</value>
    int Left { get; set; }

    /// <summary>
    /// Gets or sets the location of the frame.
    /// </summary>
    /// <value>The location.</value>
    Point Location { get; set; }

    /// <summary>
    /// Gets or sets the owner animation.
    /// </summary>
    /// <value>The owner.</value>
    IAnimation Owner { get; set; }

    /// <summary>
    /// Gets or sets the frame palette.
    /// </summary>
    /// <value>The palette.</value>
    ArgbColorPalette Palette { get; set; }

    /// <summary>
    /// Gets or sets the raw pixel data.
    /// </summary>
    /// <value>The raw pixel data.</value>
    ArgbColor[] RawPixelData { get; set; }

    /// <summary>
    /// Gets or sets the dimensions of the frame.
    /// </summary>
    /// <value>The dimensions.</value>
    Size Size { get; set; }

    /// <summary>
    /// Gets or sets an object the application attaches to the frame.
    /// </summary>
    object Tag { get; set; }

    /// <summary>
    /// Gets or sets the top position of the frame.
    /// </summary>
    /// <value>The top position.</value>
    int Top { get; set; }

    /// <summary>
    /// Gets or sets the color of the transparent pixel.
    /// </summary>
    /// <value>The color of the transparent pixel.</value>
    ArgbColor TransparentColor { get; set; }

    /// <summary>
    /// Gets or sets the index of the transparent color in the palette.
    /// </summary>
    /// <value>The index of the transparent color.</value>
    int TransparentColorIndex { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether a global palette should be used when rendering
    /// </summary>
    /// <value><c>true</c> if global palette should be used; otherwise, <c>false</c>.</value>
    bool UseGlobalPalette { get; set; }

    /// <summary>
    /// Gets or sets the width of the frame image in pixels.
    /// </summary>
    /// <value>The width.</value>
    int Width { get; set; }
    #endregion

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>
    /// A new object that is a copy of this instance.
    /// </returns>
    IAnimationFrame Clone();

    /// <summary>
    /// Gets the image for this frame
    /// </summary>
    /// <returns>The image for this frame</returns>
    Bitmap GetImage();

    /// <summary>
    /// Gets the image for this frame
    /// </summary>
    /// <param name="type">The type of image to return</param>
    /// <returns>The image for this frame</returns>
    Bitmap GetImage(AnimationFrameImageType type);

    /// <summary>
    /// Gets the image for this frame.
    /// </summary>
    /// <param name="flags">Flags that control rendering options</param>
    /// <returns>The image for this frame.</returns>
    Bitmap GetImage(AnimationFrameImageFlags flags);

    /// <summary>
    /// Gets the image for this frame
    /// </summary>
    /// <param name="type">The type of image to return</param>
    /// <param name="flags">Flags that control rendering options</param>
    /// <returns>The image for this frame</returns>
    Bitmap GetImage(AnimationFrameImageType type, AnimationFrameImageFlags flags);

    /// <summary>
    /// Gets the image for this frame
    /// </summary>
    /// <param name="type">The type of image to return</param>
    /// <param name="flags">Flags that control rendering options</param>
    /// <param name="undefinedOverride">When rendering undefined disposal frames, specifies the actual disposal method that should be applied</param>
    /// <returns>The image for this frame</returns>
    Bitmap GetImage(AnimationFrameImageType type, AnimationFrameImageFlags flags, GifDisposalMethod undefinedOverride);

    /// <summary>
    /// Returns the decoded pixel data for the animation frame.
    /// </summary>
    /// <returns>An array of <see cref="T:Cyotek.Drawing.ArgbColor"/> values representing the decoded pixel data for the animation frame.</returns>
    ArgbColor[] GetImageData();

    /// <summary>
    /// Determines whether this instance contains valid pixel data
    /// </summary>
    /// <returns><c>true</c> if this instance is valid; otherwise, <c>false</c>.</returns>
    bool IsValid();

    /// <summary>
    /// Loads the image specified, converting it into animation frame
    /// </summary>
    /// <param name="image">The image to convert.</param>
    void LoadImage(Image image);

    /// <summary>
    /// Renders the image to the specified graphics context using the desired options.
    /// </summary>
    /// <param name="g">The graphics context.</param>
    /// <param name="type">The type of image to render.</param>
    /// <param name="flags">Flags that control rendering options.</param>
    /// <param name="undefinedOverride">When rendering undefined disposal frames, specifies the actual disposal method that should be applied</param>
    void RenderImage(Graphics g, AnimationFrameImageType type, AnimationFrameImageFlags flags, GifDisposalMethod undefinedOverride);

    /// <summary>
    /// Returns the frame palette
    /// </summary>
    /// <returns>The frame palette</returns>
    ArgbColorPalette GetPalette();

    /// <summary>
    /// Returns the zero-index of the transparent color from the palette
    /// </summary>
    /// <returns>The zero-index of the transparent color from the palette</returns>
    int GetTransparentColorIndex();

    /// <summary>
    /// Returns the color value of the transparent color
    /// </summary>
    /// <returns>The transpare color used by the frame when <see cref="IsTransparent"/> is <value>true</value></returns>
    ArgbColor GetTransparentColor();

    /// <summary>
    /// Quantizes this frame using the specified parameters
    /// </summary>
    /// <param name="quantizer">The quantizer to use when quantizing the image.</param>
    void Quantize(IColorQuantizer quantizer);

    /// <summary>
    /// Quantizes this frame using the specified parameters.
    /// </summary>
    /// <param name="quantizer">The quantizer to use when quantizing the image.</param>
    /// <param name="flags">Flags that control rendering options. Only <see cref="T:Cyotek.Drawing.AnimationFrameImageFlags.DecodeInterlacing"/> affects this method.</param>
    void Quantize(IColorQuantizer quantizer, AnimationFrameImageFlags flags);

    /// <summary>
    /// Quantizes this instance using the specified quantizer, creating, and optionally modifying,
    /// the local palette.
    /// </summary>
    /// <param name="quantizer">The quantizer.</param>
    /// <param name="flags">The flags.</param>
    /// <param name="updateLocalPalette">A value indicating whether the frames local palette should be updated with the quantized values.</param>
    /// <remarks>If <paramref name="updateLocalPalette"/> is set to <value>true</value>, then excess colours will be dropped from the image.</remarks>
    void Quantize(IColorQuantizer quantizer, AnimationFrameImageFlags flags, bool updateLocalPalette);

    /// <summary>
    /// Quantizes this frame using the specified quantizer, creating, and optionally modifying,
    /// the local palette.
    /// </summary>
    /// <param name="quantizer">The quantizer.</param>
    /// <param name="flags">The flags.</param>
    /// <param name="maximumColors">The maximum colors.</param>
    /// <param name="updateLocalPalette">A value indicating whether the frames local palette should be updated with the quantized values.</param>
    /// <remarks>If <paramref name="updateLocalPalette"/> is set to <value>true</value>, then excess colours will be dropped from the image.</remarks>
    void Quantize(IColorQuantizer quantizer, AnimationFrameImageFlags flags, int maximumColors, bool updateLocalPalette);

    /// <summary>
    /// Reduces the colours of this image using the specified colour table
    /// </summary>
    /// <param name="colorTable">The colour table to reduce the image to.</param>
    /// <param name="updateLocalPalette">A value indicating whether the frames local palette should be updated with the quantized values.</param>
    void ApplyPalette(ArgbColorPalette colorTable, bool updateLocalPalette);

    /// <summary>
    /// Changes the pixel format of the frame
    /// </summary>
    /// <param name="method">The reduction method.</param>
    void Reduce(ReductionMethod method);

    /// <summary>
    /// Copies the properties from this instance to the specified frame
    /// </summary>
    /// <remarks>
    /// This method will not copy over any image data, and will not raise
    /// events for any individual property being copied
    /// </remarks>
    /// <param name="frame">The target frame.</param>
    void CopyFrom(IAnimationFrame frame);
  }
}
