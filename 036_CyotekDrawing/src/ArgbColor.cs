using System;
using System.Drawing;

namespace Cyotek.Drawing
{
  /// <summary>
  /// A 32-bit colour of alpha, red, green and blue bytes, the pixel type of the imaging code.
  /// </summary>
  [Serializable]
  public struct ArgbColor : IEquatable<ArgbColor>
  {
    #region Static Fields

    public static readonly ArgbColor Black = new ArgbColor(255, 0, 0, 0);

    public static readonly ArgbColor Empty = new ArgbColor();

    public static readonly ArgbColor White = new ArgbColor(255, 255, 255, 255);

    #endregion

    #region Instance Fields

    public byte A;

    public byte B;

    public byte G;

    public byte R;

    #endregion

    #region Constructors

    public ArgbColor(int argb)
    {
      this.A = (byte)(argb >> 24);
      this.R = (byte)(argb >> 16);
      this.G = (byte)(argb >> 8);
      this.B = (byte)argb;
    }

    public ArgbColor(Color color)
      : this(color.ToArgb())
    {
    }

    public ArgbColor(int red, int green, int blue)
      : this(255, red, green, blue)
    {
    }

    public ArgbColor(int alpha, int red, int green, int blue)
    {
      this.A = (byte)alpha;
      this.R = (byte)red;
      this.G = (byte)green;
      this.B = (byte)blue;
    }

    #endregion

    #region Properties

    public bool IsEmpty
    {
      get { return this.A == 0 && this.R == 0 && this.G == 0 && this.B == 0; }
    }

    #endregion

    #region Static Methods

    public static ArgbColor FromArgb(int alpha, int red, int green, int blue)
    {
      return new ArgbColor(alpha, red, green, blue);
    }

    public static ArgbColor FromArgb(int red, int green, int blue)
    {
      return new ArgbColor(red, green, blue);
    }

    public static ArgbColor FromArgb(int alpha, Color color)
    {
      return new ArgbColor(alpha, color.R, color.G, color.B);
    }

    public static bool operator ==(ArgbColor left, ArgbColor right)
    {
      return left.Equals(right);
    }

    public static bool operator !=(ArgbColor left, ArgbColor right)
    {
      return !left.Equals(right);
    }

    #endregion

    #region Methods

    public bool Equals(ArgbColor other)
    {
      return this.ToArgb() == other.ToArgb();
    }

    public override bool Equals(object obj)
    {
      return obj is ArgbColor && this.Equals((ArgbColor)obj);
    }

    public override int GetHashCode()
    {
      return this.ToArgb();
    }

    public int ToArgb()
    {
      return this.A << 24 | this.R << 16 | this.G << 8 | this.B;
    }

    public Color ToColor()
    {
      return Color.FromArgb(this.ToArgb());
    }

    public override string ToString()
    {
      return string.Format("A={0}, R={1}, G={2}, B={3}", this.A, this.R, this.G, this.B);
    }

    #endregion
  }
}
