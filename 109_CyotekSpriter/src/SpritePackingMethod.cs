/*
 * Choices of packing method, with None first and therefore the zero default.
 */
namespace Cyotek.Spriter
{
  public enum SpritePackingMethod
  {
    None,
    Fast,
    Simple,
    Complex
  }
}
