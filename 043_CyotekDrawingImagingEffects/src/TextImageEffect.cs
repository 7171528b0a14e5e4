/*
 * Draws a configured string onto an image as an effect. Render casts the token to TextConfigToken
 * and has CreateTextBitmap draw the text into a 32-bit ARGB bitmap sized by MeasureText, rotated
 * when an angle is set. Each non-transparent text pixel is then blended over the source at the
 * configured offset and written to the destination, weighted by Alpha as a percentage. The
 * temporary bitmap is disposed after copying, and a cancellation request ends the copy loops
 * early.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Threading;
using Cyotek.Drawing;

namespace Cyotek.Drawing.Imaging.Effects
{
  [EffectCategory(EffectCategory.Image)]
  [PixelFormatHint(ImagePixelFormat.All | ImagePixelFormat.Indexed)]
  [Localizable(true)]
  public sealed class TextImageEffect : Effect
  {
    #region  Constructors 

    public TextImageEffect()
      : base("Text", ResourceManager.MenuIcon, EffectFlags.Preview)
    {
    }

    #endregion  

    #region Properties

    public override Uri WebsiteUri
    {
      get { return new Uri("https://www.imagetools.example/"); }
    }
    #endregion

    #region Methods

    public override IEffectEditor CreateConfigurationEditor()
    {
      return new TextHostedConfigTokenEditor();
    }

    public override EffectConfigToken CreateToken()
    {
      return new TextConfigToken();
    }

    public override void Render(EffectConfigToken token, ImageData src, ImageData dst, Rectangle rect, CancellationToken cancellationToken)
    {
      TextConfigToken config;
      Bitmap textBitmap;

      // The token must be a TextConfigToken, as CreateToken produces; any other type makes this
      // cast throw InvalidCastException.
      config = (TextConfigToken)token;
      textBitmap = this.CreateTextBitmap(config);

      if (textBitmap != null)
      {
        ArgbColor[] pixels;
        int width;
        int height;
        int x;
        int y;

        pixels = textBitmap.GetPixels();
        width = textBitmap.Width;
        height = textBitmap.Height;

        x = config.X;
        y = config.Y;
        
        for (int yy = 0; yy < height; yy++)
        {
          for (int xx = 0; xx < width; xx++)
          {
            // Text pixels past rect's width or height are skipped; the test compares against
            // rect's size, not its location.
            if (x + xx < rect.Width && y + yy < rect.Height)
            {

              int index;

              // Row-major index into the pixel array, e.g. width 40, xx 3 and yy 2 give 2 * 40 + 3
              // = 83.
              index = yy * width + xx;
              if (index >= 0 && index < pixels.Length)
              {
                ArgbColor pixel;

                pixel = pixels[index];

                // Fully transparent pixels leave dst untouched, so the empty background around the
                // glyphs is not copied.
                if (pixel.A != 0)
                {
                  // Alpha is treated as a percentage, so 50 passes 0.5 to Mix.
                  pixel = src[x + xx, y + yy].Mix(pixel, config.Alpha / 100f);
                  dst[x + xx, y + yy] = pixel;
                }
              }
            }

            // Cancellation is checked after each pixel; this break only leaves the row, and the
            // check below leaves the outer loop.
            if (cancellationToken.IsCancellationRequested)
              break;
          }

          if (cancellationToken.IsCancellationRequested)
            break;
        }

        textBitmap.Dispose();
      }
    }

    internal static Size MeasureText(string text, Font font)
    {
      SizeF size;

      // The 10x10 bitmap exists only to supply a Graphics object for measuring.
      using (Bitmap bitmap = new Bitmap(10, 10))
      {
        using (Graphics g = Graphics.FromImage(bitmap))
        {
          size = g.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic);
        }
      }

      // Adding .5 rounds the measured size, e.g. 12.3 becomes 12.8 and converts to 13.
      return new Size(Convert.ToInt32(size.Width + .5f), Convert.ToInt32(size.Height + .5f));
    }

    private Bitmap CreateTextBitmap(TextConfigToken token)
    {
      Size size;
      Bitmap result;

      size = TextImageEffect.MeasureText(token.Text, token.Font);

      // When the text measures zero in either dimension, null is returned and Render draws
      // nothing.
      if (size.Width > 0 && size.Height > 0)
      {
        result = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);

        Rectangle rect;

        rect = new Rectangle(Point.Empty, size);

        using (Graphics graphics = Graphics.FromImage(result))
        {
          if (token.AntiAlias)
          {
            graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
          }

          using (Brush brush = new SolidBrush(token.TextColor))
          {
            graphics.DrawString(token.Text, token.Font, brush, rect, StringFormat.GenericTypographic);
          }
        }

        if (token.Angle != 0)
        {
          Bitmap rotated;

          // The angle is passed as its distance from 360, e.g. Angle 90 passes 270 to Rotate.
          rotated = result.Rotate(Math.Abs(360 - token.Angle));

          // Once rotated, the unrotated bitmap is no longer needed and is disposed here.
          result.Dispose();
          result = rotated;
        }
      }
      else
      {
        result = null;
      }

      return result;
    }
    #endregion
  }
}
