/*
 * Specializes the generic numeric property editor for float values, adding nothing.
 */
namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  public class FloatPropertyEditor : NumericPropertyEditor<float>
  {
    #region Constructors

    public FloatPropertyEditor()
    {
    }
    #endregion
  }
}
