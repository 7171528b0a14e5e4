/*
 * Three explicit values, with None as zero, the default value of an unset field.
 */
namespace Cyotek
{
  public enum WildcardType
  {
    None = 0,

    Wildcard = 1,

    RegularExpression = 2
  }
}
