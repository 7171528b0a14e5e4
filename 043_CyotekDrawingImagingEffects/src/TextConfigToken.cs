/*
 * Holds settings for a text effect: content, position, angle, alpha, font, colour and
 * antialiasing. The copy constructor runs the default constructor, then overwrites every property,
 * and Clone relies on it, so a clone matches its source; Font is a reference type, so the clone
 * shares the same Font object.
 */
using System.Drawing;

namespace Cyotek.Drawing.Imaging.Effects
{
  public sealed class TextConfigToken : EffectConfigToken
  {
    #region Constructors

    public TextConfigToken()
    {
      // Defaults are alpha 100, the system caption font, antialiasing on and black text; Text
      // stays null, and X, Y and Angle stay zero.
      this.Alpha = 100;
      this.Font = SystemFonts.CaptionFont;
      this.AntiAlias = true;
      this.TextColor = Color.Black;
    }

    public TextConfigToken(TextConfigToken copyFrom)
      : this()
    {
      this.Text = copyFrom.Text;
      this.Angle = copyFrom.Angle;
      this.Alpha = copyFrom.Alpha;
      this.X = copyFrom.X;
      this.Y = copyFrom.Y;
      this.Font = copyFrom.Font;
      this.AntiAlias = copyFrom.AntiAlias;
      this.TextColor = copyFrom.TextColor;
    }

    #endregion

    #region Properties

    public int Alpha { get; set; }

    public int Angle { get; set; }

    public bool AntiAlias { get; set; }

    public Font Font { get; set; }

    public string Text { get; set; }

    public Color TextColor { get; set; }

    public int X { get; set; }

    public int Y { get; set; }

    #endregion

    #region Methods

    public override EffectConfigToken Clone()
    {
      return new TextConfigToken(this);
    }

    #endregion
  }
}
