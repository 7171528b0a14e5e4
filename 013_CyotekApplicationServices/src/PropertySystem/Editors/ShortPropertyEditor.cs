/*
 * An up-down numeric editor for short values.
 */
namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  public class ShortPropertyEditor : NumericPropertyUpDownEditor<short>
  {
  }
}
