/*
 * Picks between Once and PerImage; Once, being first, is the zero default.
 */
namespace Cyotek.Spriter
{
  public enum TemplateRepeatMode
  {
    Once,
    PerImage,
  }
}
