/*
 * Gives byte properties the numeric up-down editor by closing the generic editor over byte.
 */
namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  public class BytePropertyEditor : NumericPropertyUpDownEditor<byte>
  {
    #region Constructors

    public BytePropertyEditor()
    {
    }
    #endregion Constructors
  }
}
