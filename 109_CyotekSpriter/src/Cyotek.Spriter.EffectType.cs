/*
 * Bit flags for classifying effects; Transform combines Image and Other.
 */
namespace Cyotek.Spriter
{
  [System.Flags]
  public enum EffectType
  {
    None = 0,
    PreProcess = 1,
    PostProcess = 2,
    Image = 4,
    Dynamic = 8,
    Other = 16,
    Generator = 32,
    Transform = Image | Other
  }
}
