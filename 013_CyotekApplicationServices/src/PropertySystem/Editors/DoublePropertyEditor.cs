/*
 * Specializes the generic numeric property editor for double values, adding nothing.
 */
namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  public class DoublePropertyEditor : NumericPropertyEditor<double>
  {
    #region Constructors

    public DoublePropertyEditor()
    {
    }
    #endregion
  }
}
