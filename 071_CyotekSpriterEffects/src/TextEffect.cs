/*
 * Generator effect that draws the text from TextEffectSettings onto a new bitmap and never reads
 * the sprite image. ProcessImage checks that the text is not empty, CreateImage chooses the simple
 * or the advanced renderer, and the result is rotated when an angle is set. The advanced renderer
 * sets up OutlineText with solid colours, measures on a scratch surface, then applies a gradient
 * brush if requested before drawing. The simple renderer measures with GDI+ and always fills the
 * text with a linear gradient.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Cyotek;
using Cyotek.Drawing;
using Cyotek.Drawing.TextEffects;
using Font = System.Drawing.Font;
using TextRenderingHint = System.Drawing.Text.TextRenderingHint;

namespace Cyotek.Spriter.Effects
{
  public sealed class TextEffect : EffectBase
  {
    #region  Constructors

    public TextEffect()
    {
      this.SmallNameName = Resources.Effect_TextEffect_SmallName;
    }

    #endregion

    #region  Properties

    public override EffectType EffectType => EffectType.Generator;

    public override string Name => Resources.Effect_TextEffect_Name;

    public override Type SettingsType => typeof(TextEffectSettings);

    #endregion

    #region  Methods

    private Image CreateImage(TextEffectSettings settings)
    {
      Image result;

      // Advanced chooses the OutlineText renderer, which supports outlines, glows and shadows;
      // otherwise plain GDI+ text is drawn.
      if (settings.Advanced)
        result = this.CreateImageAdvanced(settings);
      else
        result = this.CreateImageSimple(settings);

      return result;
    }

    /// <summary>
    /// The output bitmap is sized from the measurement taken at Point.Empty, so it spans x + width
    /// by y + height.
    /// </summary>
    private Image CreateImageAdvanced(TextEffectSettings settings)
    {
      Image result;
      float width;
      float height;
      float x;
      float y;
      System.Drawing.FontFamily family;
      System.Drawing.Point point;

      using (OutlineText tp = new OutlineText())
      {
        using (StringFormat sf = new StringFormat())
        {
          // With no hotkey prefix, an ampersand is drawn as a literal character instead of marking
          // an underlined letter.
          sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;

          x = 0;
          y = 0;
          width = 0;
          height = 0;
          family = new System.Drawing.FontFamily(settings.FontName);
          point = Point.Empty;

          // A 10×10 scratch bitmap supplies a Graphics object for measuring before the real size
          // is known.
          using (System.Drawing.Bitmap tmpbmp = new System.Drawing.Bitmap(10, 10))
          {
            using (System.Drawing.Graphics tmpg = System.Drawing.Graphics.FromImage(tmpbmp))
            {
              // The style and shadow are set before MeasureString, so the measurement is taken
              // with them already applied.
              switch (settings.Style)
              {
                case TextStyle.DoubleOutline:
                  tp.TextDblOutline(settings.TextColor1, settings.Outline1.Color, settings.Outline2.Color, settings.Outline1.Size, settings.Outline2.Size);
                  break;

                case TextStyle.DoubleGlow:
                  tp.TextDblGlow(settings.TextColor1, settings.Outline1.Color, settings.Outline2.Color, settings.Outline1.Size, settings.Outline2.Size, (int)settings.Outline1.GlowAlpha, (int)settings.Outline2.GlowAlpha);
                  break;

                case TextStyle.Glow:
                  tp.TextGlow(settings.TextColor1, settings.Outline1.Color, settings.Outline1.Size, (int)settings.Outline1.GlowAlpha);
                  break;

                case TextStyle.OutlineOnly:
                  tp.TextOnlyOutline(settings.Outline1.Color, settings.Outline1.Size, true);
                  break;

                case TextStyle.Outline:
                  tp.TextOutline(settings.TextColor1, settings.Outline1.Color, settings.Outline1.Size);
                  break;

                default:
                  tp.TextNoOutline(settings.TextColor1);
                  break;
              }

              if (settings.Shadow.Enabled)
              {
                tp.EnableShadow(true);
                tp.SetNullShadow();

                // If both Extruded and Diffused are set, the extruded shadow is used.
                if (settings.Shadow.Extruded)
                  tp.Extrude(settings.Shadow.Color, settings.Shadow.Size, settings.Shadow.Offset);
                else if (settings.Shadow.Diffused)
                  tp.DiffusedShadow(settings.Shadow.Color, settings.Shadow.Size, settings.Shadow.Offset);
                else
                  tp.Shadow(settings.Shadow.Color, settings.Shadow.Size, settings.Shadow.Offset);
              }

              // The font size is cast to int, so a size such as 12.7 is measured and drawn as 12.
              tp.MeasureString(tmpg, family, settings.FontStyle, (int)settings.FontSize, settings.Text, point, sf, ref x, ref y, ref width, ref height);
            }
          }

          // Both sums are truncated. For example, x = 2.6 and width = 100.9 give 103.5, which
          // becomes a width of 103.
          result = new System.Drawing.Bitmap((int)(x + width), (int)(y + height));

          using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(result))
          {
            LinearGradientBrush lgb = null;

            if (settings.AntiAlias)
            {
              g.SmoothingMode = SmoothingMode.AntiAlias;
              g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            }

            // A gradient replaces the solid fill set during measurement, using a brush that spans
            // the measured rectangle. OutlineOnly has no fill, so its earlier setup is left as it
            // is.
            if (settings.Gradient)
            {
              lgb = new LinearGradientBrush(new System.Drawing.RectangleF(x, y, width, height), settings.TextColor1, settings.TextColor2, settings.GradientAngle);

              switch (settings.Style)
              {
                case TextStyle.DoubleOutline:
                  tp.TextDblOutline(lgb, settings.Outline1.Color, settings.Outline2.Color, settings.Outline1.Size, settings.Outline2.Size);
                  break;

                case TextStyle.DoubleGlow:
                  tp.TextDblGlow(lgb, settings.Outline1.Color, settings.Outline2.Color, settings.Outline1.Size, settings.Outline2.Size, (int)settings.Outline1.GlowAlpha, (int)settings.Outline2.GlowAlpha);
                  break;

                case TextStyle.Glow:
                  tp.TextGlow(lgb, settings.Outline1.Color, settings.Outline1.Size, (int)settings.Outline1.GlowAlpha);
                  break;

                case TextStyle.OutlineOnly:
                  break;

                case TextStyle.Outline:
                  tp.TextOutline(lgb, settings.Outline1.Color, settings.Outline1.Size);
                  break;

                default:
                  tp.TextNoOutline(lgb);
                  break;
              }
            }

            tp.DrawString(g, family, settings.FontStyle, (int)settings.FontSize, settings.Text, point, sf);

            // The brush is disposed only after DrawString, because the renderer was given it for
            // drawing.
            lgb?.Dispose();
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Measures with GenericTypographic and adds 0.5 before converting. For example, a width of
    /// 80.4 becomes 80.9, which converts to 81. The 32bpp ARGB format keeps the area around the
    /// glyphs transparent.
    /// </summary>
    private Image CreateImageSimple(TextEffectSettings settings)
    {
      Image result;
      System.Drawing.Font f;
      System.Drawing.SizeF s;
      System.Drawing.Size measuredSize;
      System.Drawing.Rectangle rect;

      f = FontFactory.Create(settings.FontName, settings.FontSize, settings.FontStyle);

      try
      {
        using (System.Drawing.Bitmap tmpbmp = new System.Drawing.Bitmap(10, 10))
        {
          using (Graphics tmpg = Graphics.FromImage(tmpbmp))
          {
            s = tmpg.MeasureString(settings.Text, f, Point.Empty, StringFormat.GenericTypographic);
          }
        }

        measuredSize = new Size(Convert.ToInt32(s.Width + 0.5f), Convert.ToInt32(s.Height + 0.5f));

        rect = new Rectangle(Point.Empty, measuredSize);

        result = new System.Drawing.Bitmap(measuredSize.Width, measuredSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

        using (Graphics g = Graphics.FromImage(result))
        {
          if (settings.AntiAlias)
          {
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            g.SmoothingMode = SmoothingMode.AntiAlias;
          }

          // The Gradient flag is not read here. If TextColor1 equals TextColor2, the brush paints
          // a solid colour.
          using (System.Drawing.Brush brush = new LinearGradientBrush(rect, settings.TextColor1, settings.TextColor2, settings.GradientAngle))
          {
            g.DrawString(settings.Text, f, brush, rect, StringFormat.GenericTypographic);
          }
        }
      }
      finally
      {
        // The font is disposed even when measuring or creating the bitmap throws.
        f?.Dispose();
      }

      return result;
    }

    public override System.Drawing.Image ProcessImage(SpriteImage image, object settings)
    {
      System.Drawing.Image result = null;

      // Returns null when the settings are not TextEffectSettings or the text is null or empty.
      if (settings is TextEffectSettings tes && !string.IsNullOrEmpty(tes.Text))
      {
        result = this.CreateImage(tes);

        // Rotation happens only for a non-zero angle, and the rotated image replaces the result.
        if (tes.Angle != 0f)
          result = ImageExtensions.Rotate(result, tes.Angle);
      }

      return result;
    }

    #endregion
  }
}
