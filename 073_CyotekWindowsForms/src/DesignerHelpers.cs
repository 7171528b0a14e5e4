/*
 * Finds where a control's text baseline sits by asking the control's designer for its snap lines.
 * It initializes the designer and keeps the offset of the last baseline snap line found. It
 * returns int.MaxValue when there is no such line or any step throws.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace Cyotek.Windows.Forms
{
  public static class DesignerHelpers
  {
    #region Public Methods

    public static int GetBaselinePosition(Control control)
    {
      int result;
      bool enabled;

      result = int.MaxValue;

      enabled = control.Enabled;

      try
      {
        using (IDesigner designer = TypeDescriptor.CreateDesigner(control, typeof(IDesigner)))
        {
          if (designer is ControlDesigner baseDesigner)
          {
            designer.Initialize(control);

            if (baseDesigner.SnapLines != null)
            {
              foreach (SnapLine e in baseDesigner.SnapLines.Cast<SnapLine>().Where(e => e.SnapLineType == SnapLineType.Baseline))
              {
                result = e.Offset;
              }
            }
          }
        }
      }
      catch
      {
      }
      finally
      {
        // Enabled is put back to its earlier value whatever the designer did to it, even after a
        // failure.
        control.Enabled = enabled;
      }

      return result;
    }

    #endregion Public Methods
  }
}
