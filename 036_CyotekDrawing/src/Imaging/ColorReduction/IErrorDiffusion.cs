namespace Cyotek.Drawing.Imaging.ColorReduction
{
  /// <summary>
  /// Defines a series of functions to support different error diffusion dithering algorithms
  /// </summary>
  public interface IErrorDiffusion
  {
    /// <summary>
    /// Gets a value indicating whether this instance requires presanning
    /// </summary>
    /// <value><c>true</c> if this instance requires presanning; otherwise, <c>false</c>.</value>
    bool Prescan { get; }

    #region Methods

    /// <summary>
    /// Diffuses the error from the specified pixel, altering the pixels within the data array to distribute the errors.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="original">The original pixel colour.</param>
    /// <param name="transformed">The updated pixel colour.</param>
    /// <param name="x">The value for x-axis of a pixel in an image.</param>
    /// <param name="y">The value for y-axis of a pixel in an image.</param>
    /// <param name="width">The image width.</param>
    /// <param name="height">The image height.</param>
    void Diffuse(ArgbColor[] data, ArgbColor original, ArgbColor transformed, int x, int y, int width, int height);

    #endregion
  }
}
