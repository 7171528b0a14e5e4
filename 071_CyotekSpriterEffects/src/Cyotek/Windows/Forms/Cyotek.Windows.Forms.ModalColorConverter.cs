/*
 * Color converter that reports no standard values, so property grids show no list of named colors.
 */
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.Windows.Forms
{
  public class ModalColorConverter : ColorConverter
  {
    #region Public Methods

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      return false;
    }

    #endregion
  }
}
