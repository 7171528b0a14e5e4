using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Cyotek.Drawing;

namespace Cyotek.Drawing
{
  /// <summary>
  /// A collection of <see cref="Color"/> objects that contains brushes and swatch images.
  /// </summary>
  public class ColorSwatchCollection : System.Collections.ObjectModel.Collection<Color>, IDisposable
  {
    #region Fields

    /// <summary>
    /// Brushes are keyed by Color.ToArgb(), so two entries with the same ARGB value share one
    /// brush; named and unnamed forms of a colour map to the same key.
    /// </summary>
    private IDictionary<int, Brush> _brushes;

    private IDictionary<int, Image> _swatches;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorSwatchCollection"/> class.
    /// </summary>
    public ColorSwatchCollection()
    {
      // -1 means no position yet, so the first call to Next() lands on index 0. Reading Current
      // before that throws, because index -1 is out of range.
      this.CurrentIndex = -1;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorSwatchCollection"/> class.
    /// </summary>
    /// <param name="colors">The colors to use when initializing the collection.</param>
    /// <exception cref="ArgumentNullException"><paramref name="colors"/> is <strong>null</strong>.</exception>
    public ColorSwatchCollection(IList<Color> colors) : base(colors)
    {
      this.CurrentIndex = -1;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the basic colors.
    /// </summary>
    /// <value>The basic colors.</value>
    public static Color[] Basic => new Color[]
                                   {
                                     Color.FromArgb(0, 0, 0),
                                     Color.FromArgb(128, 0, 0),
                                     Color.FromArgb(0, 128, 0),
                                     Color.FromArgb(128, 128, 0),
                                     Color.FromArgb(0, 0, 128),
                                     Color.FromArgb(128, 0, 128),
                                     Color.FromArgb(0, 128, 128),
                                     Color.FromArgb(192, 192, 192),
                                     Color.FromArgb(128, 128, 128),
                                     Color.FromArgb(255, 0, 0),
                                     Color.FromArgb(0, 255, 0),
                                     Color.FromArgb(255, 255, 0),
                                     Color.FromArgb(0, 0, 255),
                                     Color.FromArgb(255, 0, 255),
                                     Color.FromArgb(0, 255, 255),
                                     Color.FromArgb(255, 255, 255)
                                   };

    /// <summary>
    /// Gets the basic 25% colors.
    /// </summary>
    /// <value>The basic 25% colors.</value>
    public static Color[] Basic25 => Basic.Select(e => Color.FromArgb(63, e)).ToArray();

    /// <summary>
    /// Gets the basic 50% colors.
    /// </summary>
    /// <value>The basic 50% colors.</value>
    public static Color[] Basic50 => Basic.Select(e => Color.FromArgb(128, e)).ToArray();

    /// <summary>
    /// Gets the basic 75% colors.
    /// </summary>
    /// <value>The basic 75% colors.</value>
    public static Color[] Basic75 => Basic.Select(e => Color.FromArgb(191, e)).ToArray();

    /// <summary>
    /// Gets the standard colors.
    /// </summary>
    /// <value>The standard colors.</value>
    public static Color[] Standard => new Color[]
                                      {
                                        Color.FromArgb(165, 240, 190),
                                        Color.FromArgb(165, 214, 240),
                                        Color.FromArgb(165, 183, 240),
                                        Color.FromArgb(189, 165, 240),
                                        Color.FromArgb(234, 165, 240),
                                        Color.FromArgb(246, 169, 195),
                                        Color.FromArgb(255, 185, 175),
                                        Color.FromArgb(255, 212, 175),
                                        Color.FromArgb(255, 228, 175),
                                        Color.FromArgb(255, 244, 174),
                                        Color.FromArgb(248, 253, 173),
                                        Color.FromArgb(206, 245, 167)
                                      };

    /// <summary>
    /// Gets the standard 25% colors.
    /// </summary>
    /// <value>The standard 25% colors.</value>
    public static Color[] Standard25 => Standard.Select(e => Color.FromArgb(63, e)).ToArray();

    /// <summary>
    /// Gets the standard 50% colors.
    /// </summary>
    /// <value>The standard 50% colors.</value>
    public static Color[] Standard50 => Standard.Select(e => Color.FromArgb(128, e)).ToArray();

    /// <summary>
    /// Gets the standard 75% colors.
    /// </summary>
    /// <value>The standard 75% colors.</value>
    public static Color[] Standard75 => Standard.Select(e => Color.FromArgb(191, e)).ToArray();

    /// <summary>
    /// Gets the color of the current position.
    /// </summary>
    /// <value>The color of the current position.</value>
    public Color Current => this[this.CurrentIndex];

    /// <summary>
    /// Gets the brush for the current position.
    /// </summary>
    /// <value>The brush for the current position.</value>
    public Brush CurrentBrush => this._brushes[this.Current.ToArgb()];

    /// <summary>
    /// Gets or sets current zero-based index within the collection.
    /// </summary>
    /// <value>The current index.</value>
    public int CurrentIndex { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Creates a collection of brushes.
    /// </summary>
    public void CreateBrushes()
    {
      // Each call replaces the dictionary without disposing the brushes it held, and only
      // Dispose() releases them. Colours added after this call have no brush, so CurrentBrush and
      // NextBrush throw KeyNotFoundException for them.
      this._brushes = new Dictionary<int, Brush>();

      foreach (Color color in this)
      {
        int key = color.ToArgb();

        // Duplicate colours in the collection get one brush, because Dictionary.Add would throw on
        // a repeated key.
        if (!this._brushes.ContainsKey(key))
        {
          this._brushes.Add(color.ToArgb(), new SolidBrush(color));
        }
      }
    }

    /// <summary>
    /// Creates a collection of swatch images.
    /// </summary>
    public void CreateSwatches()
    {
      this.CreateSwatches(new Size(16, 16), 3);
    }

    /// <summary>
    /// Creates the collection of swatch images.
    /// </summary>
    /// <param name="size">The size of the swatch, in pixels.</param>
    /// <param name="margin">The swatch margin, in pixels.</param>
    public void CreateSwatches(Size size, int margin)
    {
      this._swatches = new Dictionary<int, Image>();

      // The margin is taken from every side. With the default 16x16 and a margin of 3, the
      // rectangle is (3,3) sized 10x10. Margins of half the size or more give a zero or negative
      // width.
      Rectangle rectangle = new Rectangle(margin, margin, size.Width - (margin * 2), size.Height - (margin * 2));

      foreach (Color color in this)
      {
        int key = color.ToArgb();

        if (!this._swatches.ContainsKey(key))
        {
          // The swatch images are owned by this collection and released in Dispose(). Callers of
          // GetSwatch must not dispose them.
          Image image = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);

          using (Graphics g = Graphics.FromImage(image))
          {
            using (SolidBrush brush = new SolidBrush(color))
            {
              g.FillRectangle(brush, rectangle);
            }

            // DrawRectangle covers width+1 by height+1 pixels, so the border's right and bottom
            // edges fall one pixel past the filled area, still inside the margin.
            g.DrawRectangle(Pens.Gray, rectangle);
          }

          this._swatches.Add(color.ToArgb(), image);
        }
      }
    }

    /// <summary>
    /// Returns the brush for the specified color, or <strong>null</strong> if no brushes available for the given color.
    /// </summary>
    /// <returns>A <see cref="Brush"/> for the given color.</returns>
    public Brush GetBrush(Color color)
    {
      Brush result;

      // Throws NullReferenceException if CreateBrushes() has not been called, since _brushes is
      // still null.
      this._brushes.TryGetValue(color.ToArgb(), out result);

      return result;
    }

    /// <summary>
    /// Gets the index within the collection for the specified index, wrapping around the end of the collection.
    /// </summary>
    /// <param name="index">The index to check.</param>
    /// <returns>The zero-based index of the color in the collection.</returns>
    public int GetColorIndex(int index)
    {
      // Integer division truncates toward zero. For 16 colours, 35 gives 35 - 32 = 3. For negative
      // input, -3 gives -3, not 13. A Count of 0 throws DivideByZeroException.
      int remainder = (index / this.Count) * this.Count;

      return index - remainder;
    }

    /// <summary>
    /// Returns a swatch image for the specified colour, or <strong>null</strong> if no image available for the given color.
    /// </summary>
    /// <returns>An <see cref="Image"/> for the given color.</returns>
    public Image GetSwatch(Color color)
    {
      Image result;

      // Throws NullReferenceException until CreateSwatches() has been called.
      this._swatches.TryGetValue(color.ToArgb(), out result);

      return result;
    }

    /// <summary>
    /// Moves to the next color and returns it.
    /// </summary>
    /// <returns>The color at the new position.</returns>
    public Color Next()
    {
      int temp = this.CurrentIndex;

      this.CurrentIndex = temp + 1;

      // Wraps past the last colour back to 0. On an empty collection, the indexer then throws
      // ArgumentOutOfRangeException.
      if (this.CurrentIndex > this.Count - 1)
      {
        this.CurrentIndex = 0;
      }

      return this[this.CurrentIndex];
    }

    /// <summary>
    /// Moves to the next color and returns the brush.
    /// </summary>
    /// <returns>The brush for the color at the new position.</returns>
    public Brush NextBrush()
    {
      return this._brushes[this.Next().ToArgb()];
    }

    /// <summary>
    /// Resets the movement position back to start position.
    /// </summary>
    public void Reset()
    {
      // Sets 0, not the constructor's -1, so the next Next() returns index 1 and skips the first
      // colour.
      this.CurrentIndex = 0;
    }

    #endregion

    #region IDisposable Members

    /// <summary>
    /// Cleans up any resources being used.
    /// </summary>
    public void Dispose()
    {
      // Either dictionary may be null if its Create method was never called. The collection's
      // colours themselves need no cleanup.
      if (this._brushes != null)
      {
        foreach (KeyValuePair<int, Brush> pair in this._brushes)
        {
          pair.Value.Dispose();
        }
      }

      if (this._swatches != null)
      {
        foreach (KeyValuePair<int, Image> pair in this._swatches)
        {
          pair.Value.Dispose();
        }
      }
    }

    #endregion
  }
}
