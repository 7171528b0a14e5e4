/*
 * A numeric up-down property editor specialised for Int64 values.
 */
namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  public class LongPropertyEditor : NumericPropertyUpDownEditor<long>
  {
    #region  Constructors & Destructor

    public LongPropertyEditor()
    {
    }

    #endregion
  }
}
