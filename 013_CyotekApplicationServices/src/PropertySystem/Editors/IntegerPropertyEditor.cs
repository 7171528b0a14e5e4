/*
 * A numeric up-down property editor specialised for Int32 values.
 */
namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  public class IntegerPropertyEditor : NumericPropertyUpDownEditor<int>
  {
    #region  Constructors & Destructor

    public IntegerPropertyEditor()
    {
    }

    #endregion
  }
}
