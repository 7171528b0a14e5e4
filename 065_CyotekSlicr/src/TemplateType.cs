/*
 * Names three template kinds; Basic, being zero, is the default value.
 */
namespace Cyotek.Slicr
{
  public enum TemplateType
  {
    Basic,
    Advanced,
    Css
  }
}
