/*
 * Property grid color editor that declares a modal edit style and paints a swatch of the current
 * color beside the value.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Cyotek.Drawing;

namespace Cyotek.Windows.Forms
{
  public class ModalColorEditor : UITypeEditor
  {
    #region Fields

    private ColorPickerDialog _dialog;

    #endregion

    #region Public Methods

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      // Modal style makes the grid show an ellipsis button instead of a drop-down.
      return UITypeEditorEditStyle.Modal;
    }

    public override bool GetPaintValueSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    /// <summary>
    /// Values that are not a Color leave the swatch unpainted.
    /// </summary>
    public override void PaintValue(PaintValueEventArgs e)
    {
      object value;
      Color color;

      value = e.Value;
      if (value is Color)
      {
        color = (Color)value;

        using (Brush brush = new SolidBrush(color))
        {
          e.Graphics.FillRectangle(brush, e.Bounds);
        }
      }
    }
    #endregion
  }
}
