namespace Cyotek.Drawing.Imaging.ColorReduction
{
  /// <summary>
  /// Spreads the difference between a pixel's original and reduced colour over the pixels not yet
  /// visited, weighted by a matrix whose first row starts at the current pixel.
  /// </summary>
  public abstract class ErrorDiffusionDithering : IErrorDiffusion
  {
    #region Instance Fields

    private readonly byte _divisor;

    private readonly byte[,] _matrix;

    private readonly int _startingOffset;

    #endregion

    #region Constructors

    protected ErrorDiffusionDithering(byte[,] matrix, byte divisor)
    {
      _matrix = matrix;
      _divisor = divisor;

      // the current pixel is the first zero of the first row
      while (_startingOffset < matrix.GetLength(1) - 1 && matrix[0, _startingOffset] == 0)
      {
        _startingOffset++;
      }

      _startingOffset--;
    }

    #endregion

    #region Properties

    public bool Prescan => false;

    #endregion

    #region Methods

    public void Diffuse(ArgbColor[] data, ArgbColor original, ArgbColor transformed, int x, int y, int width, int height)
    {
      int redError;
      int greenError;
      int blueError;

      redError = original.R - transformed.R;
      greenError = original.G - transformed.G;
      blueError = original.B - transformed.B;

      for (int row = 0; row < _matrix.GetLength(0); row++)
      {
        int offsetY;

        offsetY = y + row;

        for (int col = 0; col < _matrix.GetLength(1); col++)
        {
          int coefficient;
          int offsetX;

          coefficient = _matrix[row, col];
          offsetX = x + (col - _startingOffset);

          if (coefficient != 0 && offsetX >= 0 && offsetX < width && offsetY < height)
          {
            int index;
            ArgbColor pixel;

            index = offsetY * width + offsetX;
            pixel = data[index];

            data[index] = ArgbColor.FromArgb(pixel.A, Clamp(pixel.R + redError * coefficient / _divisor), Clamp(pixel.G + greenError * coefficient / _divisor), Clamp(pixel.B + blueError * coefficient / _divisor));
          }
        }
      }
    }

    private static int Clamp(int value)
    {
      return value < 0 ? 0 : value > 255 ? 255 : value;
    }

    #endregion
  }
}
