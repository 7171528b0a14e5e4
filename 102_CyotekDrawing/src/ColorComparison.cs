/*
 * Names the colour properties, hue, brightness and value, by which colours are compared.
 */
namespace Cyotek.Drawing
{
  public enum ColorComparison
  {
    Hue = 0,

    Brightness = 1,

    Value = 2
  }
}
